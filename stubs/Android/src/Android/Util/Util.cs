// Stand-in for Android.Util of Mono.Android: IAttributeSet, DisplayMetrics, TypedValue, Log.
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
        public int HeightPixels { get; set; } = ResourceStore.ScreenHeight;
        public float Density { get; set; } = ResourceStore.Density;
        public float ScaledDensity { get; set; } = ResourceStore.Density;
        public int DensityDpi { get; set; } = (int)(160 * ResourceStore.Density);
        public float Xdpi { get; set; } = 160 * ResourceStore.Density;
        public float Ydpi { get; set; } = 160 * ResourceStore.Density;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);

        private static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }
    }
}
