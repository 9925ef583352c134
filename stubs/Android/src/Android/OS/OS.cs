// Stand-in for Android.OS of Mono.Android: Bundle, Looper, Handler and Build.
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.OS
{
    /// <summary>Key/value store used for intent extras and saved state.</summary>
    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle b)
        {
            if (b != null) foreach (var pair in b.Values) Values[pair.Key] = pair.Value;
        }

        public bool IsEmpty => Values.Count == 0;
        public int Size() => Values.Count;
        public bool ContainsKey(string key) => key != null && Values.ContainsKey(key);
        public void Remove(string key) => Values.Remove(key);
        public void Clear() => Values.Clear();
        public void PutAll(Bundle bundle) { if (bundle != null) foreach (var pair in bundle.Values) Values[pair.Key] = pair.Value; }

        public void PutString(string key, string value) => Values[key] = value;
        public void PutInt(string key, int value) => Values[key] = value;
        public void PutLong(string key, long value) => Values[key] = value;
        public void PutBoolean(string key, bool value) => Values[key] = value;
        public void PutDouble(string key, double value) => Values[key] = value;
        public void PutFloat(string key, float value) => Values[key] = value;
        public void PutStringArray(string key, string[] value) => Values[key] = value;
        public void PutBundle(string key, Bundle value) => Values[key] = value;

        public string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public Java.Lang.Object Get(string key)
        {
            if (!Values.TryGetValue(key, out var v) || v == null) return null;
            switch (v)
            {
                case Java.Lang.Object o: return o;
                case string s: return s;
                case int i: return i;
                case long l: return l;
                case bool b: return b;
                case double d: return d;
                case float f: return f;
                default: return new Java.Lang.String(v.ToString());
            }
        }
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

    public static class Build
    {
        public static string Model => "host";
    }
}
