// Stand-in for the compiled XML attribute set Android hands to view constructors (the host's part).
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.StandIn
{
    /// <summary>The attributes of one element of a layout file.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        internal const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        private readonly XAttribute[] attributes;

        internal XmlAttributeSet(XElement element)
        {
            Element = element;
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        internal XElement Element { get; }

        public int AttributeCount => attributes.Length;

        public string GetAttributeName(int index) => attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => attributes[index].Value;

        public string GetAttributeValue(string @namespace, string name)
        {
            var attribute = @namespace == null
                ? attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.Namespace == XNamespace.None)
                : attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName == @namespace);
            if (attribute == null && @namespace == AppNamespace)
            {
                // Custom attributes are sometimes written with another prefix URI; match by local name.
                attribute = attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName != AndroidNamespace && a.Name.Namespace != XNamespace.None);
            }
            return attribute?.Value;
        }

        public bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue)
        {
            var value = GetAttributeValue(@namespace, attribute);
            if (value == null) return defaultValue;
            if (ResourceStore.TryParseReference(value, out _, out var name)) return ResourceStore.Bool(name) ?? defaultValue;
            return value == "true";
        }

        public int GetAttributeIntValue(string @namespace, string attribute, int defaultValue)
        {
            var value = GetAttributeValue(@namespace, attribute);
            if (value == null) return defaultValue;
            if (ResourceStore.TryParseReference(value, out _, out var name)) return ResourceStore.Integer(name) ?? defaultValue;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        }

        public float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue)
        {
            var value = GetAttributeValue(@namespace, attribute);
            return value != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        }

        public int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue)
        {
            var value = GetAttributeValue(@namespace, attribute);
            if (value == null || !ResourceStore.TryParseReference(value, out var type, out var name)) return defaultValue;
            var id = ResourceIdManager.GetId(type, name);
            return id == 0 ? defaultValue : id;
        }

        public string IdAttribute => GetAttributeValue(AndroidNamespace, "id");

        public string ClassAttribute => GetAttributeValue(null, "class");

        public int StyleAttribute => GetAttributeResourceValue(null, "style", 0);

        #region Helpers for the view constructors

        internal static string Android(IAttributeSet attrs, string name) => attrs?.GetAttributeValue(AndroidNamespace, name);

        internal static string App(IAttributeSet attrs, string name) => attrs?.GetAttributeValue(AppNamespace, name);

        /// <summary>"@+id/x", "@id/x" or "@android:id/x" to the id's number (a new one when the table lacks it).</summary>
        internal static int ResolveId(string value)
        {
            if (!ResourceStore.TryParseReference(value, out var type, out var name))
            {
                return int.TryParse(value, out var literal) ? literal : global::Android.Views.View.NoId;
            }
            if (name.StartsWith("android:", StringComparison.Ordinal))
            {
                var id = ResourceIdManager.GetFrameworkId(type, name.Substring(8));
                return id != 0 ? id : ResourceIdManager.EnsureId(type, name.Substring(8));
            }
            return ResourceIdManager.EnsureId(type, name);
        }

        internal static int? Dimension(IAttributeSet attrs, string name)
        {
            var value = Android(attrs, name);
            if (value == null) return null;
            var px = ResourceStore.ParseDimension(value);
            return (int)(px >= 0 ? px + 0.5f : px);
        }

        internal static float? LayoutDimension(IAttributeSet attrs, string name)
        {
            var value = Android(attrs, name);
            if (value == null) return null;
            var px = ResourceStore.ParseDimension(value);
            return px >= 0 ? (int)(px + 0.5f) : px;
        }

        internal static Drawable Drawable(Context context, string value)
        {
            if (value == null || value == "@null") return null;
            if (value.StartsWith("#")) return new ColorDrawable(new Color(ResourceStore.ParseColor(value)));
            // Theme attribute values such as ?attr/x give no drawable here, whereas Android
            // resolves them through the theme.
            if (!ResourceStore.TryParseReference(value, out var type, out var name) || value.StartsWith("?")) return null;
            if (type == "color") return new ColorDrawable(new Color(ResourceStore.Color(name) ?? 0));
            return new ResourceDrawable(type + "/" + name);
        }

        #endregion
    }
}
