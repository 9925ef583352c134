// Stand-in for Android.Runtime of Mono.Android: the resource id registry, JNI handle ownership and attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.StandIn;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance == null ? null : (TResult)instance;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class PreserveAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
    }

    /// <summary>
    /// Keeps the id table of every registered Resource class: id -> (type, name) and back, and the
    /// assemblies whose embedded res/... files the runtime reads.
    /// </summary>
    public static class ResourceIdManager
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<int, (string Type, string Name)> names = new Dictionary<int, (string, string)>();
        private static readonly Dictionary<(string Type, string Name), int> ids = new Dictionary<(string, string), int>();
        private static readonly List<Assembly> assemblies = new List<Assembly>();

        static ResourceIdManager()
        {
            Register(typeof(global::Android.Resource));
        }

        /// <summary>Reads the const ints of the nested classes of a generated Resource class.</summary>
        public static void Register(Type resourceClass)
        {
            if (resourceClass == null) return;
            lock (gate)
            {
                var assembly = resourceClass.Assembly;
                if (!assemblies.Contains(assembly))
                {
                    assemblies.Add(assembly);
                }
                foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var type = ResourceTypeName(nested.Name);
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int)) continue;
                        if (!(field.IsLiteral || field.IsStatic)) continue;
                        int value;
                        try { value = (int)field.GetValue(null); } catch { continue; }
                        if (value == 0) continue;
                        // Styleable indexes are small ints, not ids.
                        if (type == "styleable") continue;
                        names[value] = (type, field.Name);
                        ids[(type, field.Name)] = value;
                    }
                }
                ResourceStore.Invalidate();
            }
        }

        /// <summary>The committed designers call this from their static constructors; nothing to update here.</summary>
        public static void UpdateIdValues()
        {
        }

        internal static string ResourceTypeName(string nestedClassName)
        {
            switch (nestedClassName)
            {
                case "Animation": return "anim";
                case "Animator": return "animator";
                case "Array": return "array";
                case "Attribute": return "attr";
                case "Boolean": return "bool";
                case "Color": return "color";
                case "Dimension": return "dimen";
                case "Drawable": return "drawable";
                case "Font": return "font";
                case "Id": return "id";
                case "Integer": return "integer";
                case "Layout": return "layout";
                case "Menu": return "menu";
                case "Mipmap": return "mipmap";
                case "Plurals": return "plurals";
                case "Raw": return "raw";
                case "String": return "string";
                case "Style": return "style";
                case "Styleable": return "styleable";
                case "Xml": return "xml";
                default: return nestedClassName.ToLowerInvariant();
            }
        }

        /// <summary>Name without type of an id, with the field's spelling (dots of the resource name are underscores).</summary>
        internal static bool TryGetName(int id, out string type, out string name)
        {
            lock (gate)
            {
                if (names.TryGetValue(id, out var entry))
                {
                    type = entry.Type;
                    name = entry.Name;
                    return true;
                }
            }
            type = null;
            name = null;
            return false;
        }

        internal static string GetName(int id)
        {
            return TryGetName(id, out _, out var name) ? name : null;
        }

        internal static int GetId(string type, string name)
        {
            if (name == null) return 0;
            var key = (type, name.Replace('.', '_').Replace(':', '_'));
            lock (gate)
            {
                return ids.TryGetValue(key, out var id) ? id : 0;
            }
        }

        /// <summary>The id of a name the generated tables lack (a layout naming an id no code declares).</summary>
        internal static int EnsureId(string type, string name)
        {
            var id = GetId(type, name);
            if (id != 0) return id;
            lock (gate)
            {
                id = 0x7ffe0000 + ids.Count;
                while (names.ContainsKey(id)) id++;
                names[id] = (type, name.Replace('.', '_'));
                ids[(type, name.Replace('.', '_'))] = id;
                return id;
            }
        }

        /// <summary>An id of Android.Resource ("home" for Android.Resource.Id.Home).</summary>
        internal static int GetFrameworkId(string type, string name)
        {
            lock (gate)
            {
                foreach (var pair in names)
                {
                    if ((pair.Key >> 24) == 0x01 && pair.Value.Type == type && string.Equals(pair.Value.Name, name.Replace("_", string.Empty), StringComparison.OrdinalIgnoreCase)) return pair.Key;
                }
            }
            return 0;
        }

        /// <summary>Every name of a type ("id"), for the host's look-ups.</summary>
        internal static IEnumerable<KeyValuePair<string, int>> Names(string type)
        {
            lock (gate)
            {
                return ids.Where(p => p.Key.Type == type).Select(p => new KeyValuePair<string, int>(p.Key.Name, p.Value)).ToList();
            }
        }

        /// <summary>The registered assemblies, apps before the libraries they reference.</summary>
        internal static IList<Assembly> Assemblies
        {
            get
            {
                lock (gate)
                {
                    var list = assemblies.ToList();
                    var referenced = new HashSet<string>(list.SelectMany(a => a.GetReferencedAssemblies().Select(r => r.Name)));
                    return list.OrderBy(a => referenced.Contains(a.GetName().Name) ? 1 : 0)
                        .ThenBy(a => a == typeof(ResourceIdManager).Assembly ? 1 : 0)
                        .ToList();
                }
            }
        }
    }
}
