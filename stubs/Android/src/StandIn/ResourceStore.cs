// Stand-in for the Android resource table (the host's part): reads the embedded res/... files of the registered assemblies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.StandIn
{
    /// <summary>
    /// Values of res/values/*.xml (strings, colors, dimens, integers, bools, arrays, styles) and the
    /// res/layout, res/menu, res/drawable... files, looked up by (type, name) in every registered
    /// assembly, the app's before the library's.
    /// </summary>
    internal static class ResourceStore
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        internal static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        private static readonly object gate = new object();
        private static Dictionary<(string Type, string Name), XElement> values;
        private static readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        /// <summary>
        /// Fixed display metrics, unlike Android, which takes the density and screen size from the
        /// device; every dp, sp, pt, in and mm value below scales by this 3.
        /// </summary>
        internal const float Density = 3f;
        internal const int ScreenWidth = 1080;
        internal const int ScreenHeight = 2340;

        private static readonly Dictionary<(string, string), string> framework = new Dictionary<(string, string), string>
        {
            { ("color", "white"), "#FFFFFFFF" },
            { ("color", "black"), "#FF000000" },
            { ("color", "transparent"), "#00000000" },
            { ("string", "ok"), "OK" },
            { ("string", "cancel"), "Cancel" },
            { ("string", "yes"), "Yes" },
            { ("string", "no"), "No" },
        };

        internal static void Invalidate()
        {
            lock (gate)
            {
                values = null;
                documents.Clear();
            }
        }

        internal static string Normalize(string name) => name?.Replace('.', '_').Replace(':', '_');

        #region Files

        /// <summary>The embedded file res/&lt;folder&gt;/&lt;name&gt;.* of the first assembly that has it.</summary>
        internal static XDocument Document(string folder, string name)
        {
            var key = folder + "/" + Normalize(name);
            lock (gate)
            {
                if (documents.TryGetValue(key, out var doc)) return doc;
            }
            foreach (var assembly in ResourceIdManager.Assemblies)
            {
                var resource = FindFile(assembly, folder, name);
                if (resource == null) continue;
                using (var stream = assembly.GetManifestResourceStream(resource))
                {
                    var doc = XDocument.Load(stream, LoadOptions.None);
                    lock (gate) documents[key] = doc;
                    return doc;
                }
            }
            return null;
        }

        internal static bool HasFile(string folder, string name)
        {
            return ResourceIdManager.Assemblies.Any(a => FindFile(a, folder, name) != null);
        }

        private static string FindFile(Assembly assembly, string folder, string name)
        {
            // Only the unqualified folder is searched, so files under folders such as
            // res/drawable-hdpi or res/layout-land are never found, unlike Android, which picks a
            // qualified folder that matches the configuration.
            var prefix = "res/" + folder + "/";
            var wanted = Normalize(name);
            foreach (var resource in assembly.GetManifestResourceNames())
            {
                if (!resource.StartsWith(prefix, StringComparison.Ordinal)) continue;
                var file = resource.Substring(prefix.Length);
                var dot = file.IndexOf('.');
                var stem = dot < 0 ? file : file.Substring(0, dot);
                if (string.Equals(Normalize(stem), wanted, StringComparison.Ordinal)) return resource;
            }
            return null;
        }

        #endregion

        #region Values

        private static Dictionary<(string Type, string Name), XElement> Values
        {
            get
            {
                lock (gate)
                {
                    if (values != null) return values;
                    var table = new Dictionary<(string, string), XElement>();
                    // Libraries first, so the app's values replace theirs.
                    foreach (var assembly in ResourceIdManager.Assemblies.Reverse())
                    {
                        // Only res/values/ is read, so values-night, values-fr and other qualified
                        // folders are skipped, where Android chooses among them by configuration.
                        foreach (var resource in assembly.GetManifestResourceNames().Where(r => r.StartsWith("res/values/", StringComparison.Ordinal) && r.EndsWith(".xml", StringComparison.Ordinal)).OrderBy(r => r, StringComparer.Ordinal))
                        {
                            XDocument doc;
                            using (var stream = assembly.GetManifestResourceStream(resource)) doc = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
                            foreach (var element in doc.Root.Elements())
                            {
                                var name = (string)element.Attribute("name");
                                if (name == null) continue;
                                var type = element.Name.LocalName;
                                switch (type)
                                {
                                    case "item": type = (string)element.Attribute("type"); break;
                                    case "string-array": case "integer-array": type = "array"; break;
                                    case "declare-styleable": type = null; break;
                                }
                                if (type == null) continue;
                                table[(type, Normalize(name))] = element;
                            }
                        }
                    }
                    values = table;
                    return values;
                }
            }
        }

        internal static XElement Element(string type, string name)
        {
            Values.TryGetValue((type, Normalize(name)), out var element);
            return element;
        }

        internal static bool Exists(string type, string name) => Element(type, name) != null;

        /// <summary>Raw text of a value after following @type/name references; null when unknown.</summary>
        internal static string RawValue(string type, string name)
        {
            for (var depth = 0; depth < 10; depth++)
            {
                string text;
                if (name.StartsWith("android:", StringComparison.Ordinal))
                {
                    framework.TryGetValue((type, name.Substring(8)), out text);
                    return text;
                }
                var element = Element(type, name);
                if (element == null) return null;
                text = element.Value.Trim();
                if (text.StartsWith("@") && TryParseReference(text, out var refType, out var refName))
                {
                    type = refType == "null" ? type : refType;
                    name = refName;
                    continue;
                }
                return text;
            }
            return null;
        }

        /// <summary>Parses "@type/name", "@+id/name", "@android:type/name" (framework names get an "android:" prefix).</summary>
        internal static bool TryParseReference(string text, out string type, out string name)
        {
            type = null;
            name = null;
            if (string.IsNullOrEmpty(text) || (text[0] != '@' && text[0] != '?')) return false;
            var body = text.Substring(1);
            if (body.StartsWith("+")) body = body.Substring(1);
            var framework = false;
            if (body.StartsWith("android:", StringComparison.Ordinal))
            {
                framework = true;
                body = body.Substring(8);
            }
            var slash = body.IndexOf('/');
            if (slash < 0) return false;
            type = body.Substring(0, slash);
            name = (framework ? "android:" : string.Empty) + body.Substring(slash + 1);
            return true;
        }

        #endregion

        #region Typed values

        internal static string String(string name)
        {
            var element = name.StartsWith("android:", StringComparison.Ordinal) ? null : Element("string", name);
            if (element == null) return RawValue("string", name);
            return StringText(element);
        }

        /// <summary>Text of a &lt;string&gt; element as Android compiles it: quotes, escapes and whitespace.</summary>
        internal static string StringText(XElement element)
        {
            var raw = string.Concat(element.Nodes().Select(n => n is XText t ? t.Value : n.ToString()));
            var trimmed = raw.Trim();
            if (trimmed.StartsWith("@") && !trimmed.Contains(" ") && TryParseReference(trimmed, out var type, out var refName))
            {
                return type == "string" ? String(refName) : RawValue(type, refName);
            }
            var result = new StringBuilder();
            var quoted = false;
            var lastSpace = false;
            for (var i = 0; i < raw.Length; i++)
            {
                var c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    var next = raw[++i];
                    switch (next)
                    {
                        case 'n': result.Append('\n'); break;
                        case 't': result.Append('\t'); break;
                        case 'u' when i + 4 < raw.Length:
                            result.Append((char)int.Parse(raw.Substring(i + 1, 4), NumberStyles.HexNumber));
                            i += 4;
                            break;
                        default: result.Append(next); break;
                    }
                    lastSpace = false;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!lastSpace) result.Append(' ');
                    lastSpace = true;
                }
                else
                {
                    result.Append(c);
                    lastSpace = false;
                }
            }
            return result.ToString().Trim(' ');
        }

        internal static int? Color(string name)
        {
            var text = RawValue("color", name);
            if (text != null) return ParseColor(text);
            // A color state list file: its default (last) item's color.
            var doc = Document("color", name);
            if (doc != null)
            {
                var item = doc.Root.Elements().LastOrDefault();
                var color = (string)item?.Attribute(AndroidNs + "color");
                if (color != null) return ResolveColor(color);
            }
            return null;
        }

        internal static int? ResolveColor(string text)
        {
            if (TryParseReference(text, out var type, out var name)) return type == "color" ? Color(name) : null;
            return ParseColor(text);
        }

        internal static int ParseColor(string text)
        {
            text = text.Trim();
            if (!text.StartsWith("#")) throw new FormatException("Unknown color: " + text);
            var hex = text.Substring(1);
            switch (hex.Length)
            {
                case 3: hex = "FF" + string.Concat(hex.Select(c => new string(c, 2))); break;
                case 4: hex = string.Concat(hex.Select(c => new string(c, 2))); break;
                case 6: hex = "FF" + hex; break;
                case 8: break;
                default: throw new FormatException("Unknown color: " + text);
            }
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber));
        }

        internal static float? Dimension(string name)
        {
            var text = RawValue("dimen", name);
            return text == null ? (float?)null : ParseDimension(text);
        }

        /// <summary>A dimension in pixels ("16dp", "14sp", "2px", "1pt", "match_parent").</summary>
        internal static float ParseDimension(string text)
        {
            text = text.Trim();
            if (text == "match_parent" || text == "fill_parent") return -1;
            if (text == "wrap_content") return -2;
            if (TryParseReference(text, out var type, out var name)) return type == "dimen" ? Dimension(name) ?? 0 : 0;
            var unitStart = text.Length;
            while (unitStart > 0 && char.IsLetter(text[unitStart - 1])) unitStart--;
            var number = float.Parse(text.Substring(0, unitStart), CultureInfo.InvariantCulture);
            switch (text.Substring(unitStart))
            {
                // Here sp scales by density alone, as if the font scale were 1, whereas Android
                // also applies the user's font size setting.
                case "dp": case "dip": case "sp": return number * Density;
                case "pt": return number * 160f * Density / 72f;
                case "in": return number * 160f * Density;
                case "mm": return number * 160f * Density / 25.4f;
                default: return number;
            }
        }

        internal static int? Integer(string name)
        {
            var text = RawValue("integer", name);
            return text == null ? (int?)null : int.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static bool? Bool(string name)
        {
            var text = RawValue("bool", name);
            return text == null ? (bool?)null : text == "true";
        }

        /// <summary>Resolves an attribute value of a layout or menu: @string/x and literals to text.</summary>
        internal static string Text(string value)
        {
            if (value == null) return null;
            if (TryParseReference(value, out var type, out var name))
            {
                // Theme attribute references such as ?attr/x give null here, where Android
                // resolves them through the current theme.
                if (value.StartsWith("?")) return null;
                return type == "string" ? String(name) : RawValue(type, name);
            }
            return value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@").Replace("\\?", "?");
        }

        #endregion
    }
}
