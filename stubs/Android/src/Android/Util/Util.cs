// Stand-in for Android.Util of Mono.Android: IAttributeSet, DisplayMetrics, Log.
using System;
using Android.StandIn;

namespace Android.Util
{
    /// <summary>The attributes of a view's XML element.</summary>
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string @namespace, string name);
        bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue);
        int GetAttributeIntValue(string @namespace, string attribute, int defaultValue);
        float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue);
        int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue);
        string IdAttribute { get; }
        string ClassAttribute { get; }
        int StyleAttribute { get; }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = ResourceStore.ScreenWidth;
        public float Density { get; set; } = ResourceStore.Density;
    }

    public static class Log
    {
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // Writes to standard error rather than the system log and returns 0, where Android
            // returns the number of bytes written.
            return 0;
        }
    }
}
