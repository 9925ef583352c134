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
        public ICollection<string> KeySet() => Values.Keys;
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

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
        public string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public long GetLong(string key) => GetLong(key, 0);
        public long GetLong(string key, long defaultValue) => Values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public double GetDouble(string key) => GetDouble(key, 0);
        public double GetDouble(string key, double defaultValue) => Values.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public float GetFloat(string key) => GetFloat(key, 0);
        public float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public string[] GetStringArray(string key) => Values.TryGetValue(key, out var v) ? v as string[] : null;
        public Bundle GetBundle(string key) => Values.TryGetValue(key, out var v) ? v as Bundle : null;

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

        public static Looper MyLooper() => MainThread.IsCurrent ? main : null;

        public bool IsCurrentThread => MainThread.IsCurrent;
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

        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static string Manufacturer => "stand-in";
        public static string Model => "host";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }
}
