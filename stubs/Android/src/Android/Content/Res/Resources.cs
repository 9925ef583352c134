// Stand-in for Android.Content.Res (Resources, ColorStateList, Configuration, TypedArray) of Mono.Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Content.Res
{
    /// <summary>The app's resources, read from the registered assemblies' res/values and res/... files.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        private readonly DisplayMetrics displayMetrics = new DisplayMetrics();
        private readonly Configuration configuration = new Configuration();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string message) : base(message) { }
        }

        public sealed class Theme : Java.Lang.Object
        {
        }

        public virtual DisplayMetrics DisplayMetrics => displayMetrics;

        public virtual Configuration Configuration => configuration;

        internal static string NameOf(int id, string expectedType)
        {
            if (!ResourceIdManager.TryGetName(id, out var type, out var name))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            if (IsFramework(id)) name = "android:" + name.ToLowerInvariant();
            return name;
        }

        internal static bool IsFramework(int id) => (id >> 24) == 0x01;

        private static T Require<T>(T? value, int id, string type) where T : struct
        {
            if (value == null) throw new NotFoundException(type + " resource ID #0x" + id.ToString("x") + " (" + ResourceIdManager.GetName(id) + ")");
            return value.Value;
        }

        public virtual string GetString(int id)
        {
            var value = ResourceStore.String(NameOf(id, "string"));
            if (value == null) throw new NotFoundException("String resource ID #0x" + id.ToString("x") + " (" + ResourceIdManager.GetName(id) + ")");
            return value;
        }

        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return JavaFormat(GetString(id), formatArgs);
        }

        public virtual string GetText(int id) => GetString(id);

        public virtual Java.Lang.ICharSequence GetTextFormatted(int id) => new Java.Lang.String(GetString(id));

        public virtual string GetQuantityString(int id, int quantity)
        {
            var element = ResourceStore.Element("plurals", NameOf(id, "plurals"));
            if (element == null) throw new NotFoundException("Plurals resource ID #0x" + id.ToString("x"));
            // Android chooses the quantity by the locale's plural rules, so English gives other
            // for 0; here 0 picks zero, 1 picks one and any other number other, falling back to
            // other and then to the first item.
            var wanted = quantity == 0 ? "zero" : quantity == 1 ? "one" : "other";
            var item = element.Elements("item").FirstOrDefault(e => (string)e.Attribute("quantity") == wanted)
                ?? element.Elements("item").FirstOrDefault(e => (string)e.Attribute("quantity") == "other")
                ?? element.Elements("item").First();
            return ResourceStore.StringText(item);
        }

        public virtual string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs)
        {
            return JavaFormat(GetQuantityString(id, quantity), formatArgs);
        }

        [Obsolete]
        public virtual int GetColor(int id) => Require(ResourceStore.Color(NameOf(id, "color")), id, "Color");

        public virtual int GetColor(int id, Theme theme) => Require(ResourceStore.Color(NameOf(id, "color")), id, "Color");

        [Obsolete]
        public virtual ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(new Color(GetColor(id, null)));

        public virtual ColorStateList GetColorStateList(int id, Theme theme) => ColorStateList.ValueOf(new Color(GetColor(id, theme)));

        public virtual float GetDimension(int id) => Require(ResourceStore.Dimension(NameOf(id, "dimen")), id, "Dimension");

        public virtual int GetDimensionPixelSize(int id)
        {
            var value = GetDimension(id);
            var size = (int)(value + 0.5f);
            // Android rounds negatives away from zero and gives -1 for a small negative value;
            // here -2.6 gives -2 and -0.3 gives 0.
            return size == 0 && value > 0 ? 1 : size;
        }

        public virtual int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        public virtual int GetInteger(int id) => Require(ResourceStore.Integer(NameOf(id, "integer")), id, "Integer");

        [Obsolete]
        public virtual Drawable GetDrawable(int id) => GetDrawable(id, null);

        public virtual Drawable GetDrawable(int id, Theme theme)
        {
            ResourceIdManager.TryGetName(id, out var type, out var name);
            if (type == "color") return new ColorDrawable(new Color(GetColor(id, theme)));
            if (name == null) throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            return new ResourceDrawable(type + "/" + name);
        }

        public virtual string GetResourceEntryName(int resid)
        {
            if (!ResourceIdManager.TryGetName(resid, out _, out var name)) throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
            return name;
        }

        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            var slash = name.IndexOf('/');
            if (slash >= 0)
            {
                defType = name.Substring(0, slash).TrimStart('@');
                name = name.Substring(slash + 1);
            }
            return ResourceIdManager.GetId(defType, name);
        }

        /// <summary>Java's String.format for the %s/%d/%f/%1$s forms resource strings use.</summary>
        internal static string JavaFormat(string format, Java.Lang.Object[] args)
        {
            // Unlike Java, which still formats when there are no arguments, the string comes back
            // as is, so 100%% stays 100%%; a missing argument prints null where Java throws, and
            // of the flags only - and 0 have effect, so %,d of 1234 gives 1234, not 1,234.
            if (args == null || args.Length == 0) return format;
            var next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sdfx%])", m =>
            {
                if (m.Groups[5].Value == "%") return "%";
                var index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                var arg = index < args.Length ? args[index] : null;
                string text;
                switch (m.Groups[5].Value)
                {
                    case "f":
                        var digits = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 6;
                        text = ((double)(arg is Java.Lang.Float f ? f.FloatValue() : arg is Java.Lang.Double d ? d.DoubleValue() : Convert.ToDouble(arg?.ToString(), CultureInfo.InvariantCulture))).ToString("F" + digits, CultureInfo.CurrentCulture);
                        break;
                    case "x":
                        text = Convert.ToInt64(arg?.ToString(), CultureInfo.InvariantCulture).ToString("x");
                        break;
                    default:
                        text = arg?.ToString() ?? "null";
                        break;
                }
                if (m.Groups[3].Success)
                {
                    var width = int.Parse(m.Groups[3].Value);
                    text = m.Groups[2].Value.Contains("-") ? text.PadRight(width) : text.PadLeft(width, m.Groups[2].Value.Contains("0") ? '0' : ' ');
                }
                return text;
            });
        }
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Always left to right here; Android's configuration follows the locale, giving right to
        /// left for languages such as Arabic.
        /// </summary>
        public virtual LayoutDirection LayoutDirection => LayoutDirection.Ltr;

        public Java.Util.Locale Locale => new Java.Util.Locale(CultureInfo.CurrentCulture.Name);
    }

    /// <summary>A color list; the stand-in keeps its default color.</summary>
    public class ColorStateList : Java.Lang.Object
    {
        private readonly int color;

        private ColorStateList(int color) { this.color = color; }

        public ColorStateList(int[][] states, int[] colors)
        {
            // The last color becomes the default here; Android takes the color of the first empty
            // state set, or the first color when there is none.
            color = colors != null && colors.Length > 0 ? colors[colors.Length - 1] : 0;
        }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color.ToArgb());

        public virtual int DefaultColor => color;

        public override string ToString() => "#" + ((uint)color).ToString("X8");
    }

    /// <summary>Attribute values obtained for a styleable.</summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly Context context;
        private readonly string[] values;

        internal TypedArray(Context context, string[] values)
        {
            this.context = context;
            this.values = values;
        }

        public int Length() => values.Length;
        public bool HasValue(int index) => index >= 0 && index < values.Length && values[index] != null;

        private string Raw(int index) => HasValue(index) ? values[index] : null;

        public string GetString(int index) => ResourceStore.Text(Raw(index));
        public string GetText(int index) => GetString(index);
        public Java.Lang.ICharSequence GetTextFormatted(int index) { var s = GetString(index); return s == null ? null : new Java.Lang.String(s); }

        public int GetInt(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == null) return defValue;
            if (ResourceStore.TryParseReference(raw, out var type, out var name)) return ResourceStore.Integer(name) ?? defValue;
            return int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defValue;
        }

        public int GetInteger(int index, int defValue) => GetInt(index, defValue);

        public int GetColor(int index, int defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : ResourceStore.ResolveColor(raw) ?? defValue;
        }

        public ColorStateList GetColorStateList(int index)
        {
            var raw = Raw(index);
            var color = raw == null ? null : ResourceStore.ResolveColor(raw);
            return color == null ? null : ColorStateList.ValueOf(new Color(color.Value));
        }

        public float GetDimension(int index, float defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : ResourceStore.ParseDimension(raw);
        }

        public int GetDimensionPixelSize(int index, int defValue)
        {
            var raw = Raw(index);
            // No minimum of 1 for small positive values here, unlike
            // Resources.GetDimensionPixelSize above and Android's TypedArray.
            return raw == null ? defValue : (int)(ResourceStore.ParseDimension(raw) + 0.5f);
        }

        public int GetDimensionPixelOffset(int index, int defValue)
        {
            var raw = Raw(index);
            return raw == null ? defValue : (int)ResourceStore.ParseDimension(raw);
        }

        public int GetResourceId(int index, int defValue)
        {
            var raw = Raw(index);
            if (raw == null || !ResourceStore.TryParseReference(raw, out var type, out var name)) return defValue;
            var id = ResourceIdManager.GetId(type, name);
            return id == 0 ? defValue : id;
        }

        public Drawable GetDrawable(int index)
        {
            var id = GetResourceId(index, 0);
            return id == 0 ? null : context.Resources.GetDrawable(id, null);
        }

        /// <summary>
        /// Does nothing here, so the array stays usable; Android returns it to a pool and throws on
        /// any later use.
        /// </summary>
        public void Recycle() { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        private readonly string name;

        public Locale(string language) { name = language; }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name);

        public string Language => name.Split('-')[0];

        public override string ToString() => name.Replace('-', '_');
    }
}
