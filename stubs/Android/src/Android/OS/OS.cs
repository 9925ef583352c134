// Stand-in for Android.OS of Mono.Android: Bundle, Looper and Handler.
using System;
using Android.StandIn;

namespace Android.OS
{
    /// <summary>Saved state handed to OnCreate; the host keeps none, so it passes null.</summary>
    public sealed class Bundle : Java.Lang.Object
    {
    }

    /// <summary>The main thread's message loop (the host's looper thread).</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper main = new Looper();

        private Looper() { }

        public static Looper MainLooper => main;
    }

    /// <summary>Posts work to the main looper.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }

        public Handler(Looper looper) { }

        public Looper Looper => Looper.MainLooper;

        public bool Post(Action action)
        {
            MainThread.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable)
        {
            MainThread.Post(runnable.Run);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainThread.PostDelayed(action, delayMillis);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis)
        {
            MainThread.PostDelayed(runnable.Run, delayMillis);
            return true;
        }
    }
}
