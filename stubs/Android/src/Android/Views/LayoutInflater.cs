// Stand-in for Android.Views.LayoutInflater of Mono.Android: builds view trees from the embedded res/layout XML.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    /// <summary>Turns a layout resource into a tree of view objects.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        /// <summary>Java class names of the library widgets, to their C# types.</summary>
        private static readonly Dictionary<string, string> javaNames = new Dictionary<string, string>
        {
            { "androidx.recyclerview.widget.RecyclerView", "AndroidX.RecyclerView.Widget.RecyclerView" },
            { "androidx.appcompat.widget.Toolbar", "AndroidX.AppCompat.Widget.Toolbar" },
            { "androidx.appcompat.widget.SearchView", "AndroidX.AppCompat.Widget.SearchView" },
            { "androidx.appcompat.widget.AppCompatSeekBar", "AndroidX.AppCompat.Widget.AppCompatSeekBar" },
            { "androidx.constraintlayout.widget.ConstraintLayout", "AndroidX.ConstraintLayout.Widget.ConstraintLayout" },
            { "androidx.swiperefreshlayout.widget.SwipeRefreshLayout", "AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout" },
            { "androidx.viewpager2.widget.ViewPager2", "AndroidX.ViewPager2.Widget.ViewPager2" },
            { "androidx.core.widget.NestedScrollView", "AndroidX.Core.Widget.NestedScrollView" },
            { "com.google.android.material.bottomnavigation.BottomNavigationView", "Google.Android.Material.BottomNavigation.BottomNavigationView" },
            { "com.google.android.material.tabs.TabLayout", "Google.Android.Material.Tabs.TabLayout" },
            { "com.google.android.material.textfield.TextInputLayout", "Google.Android.Material.TextField.TextInputLayout" },
            { "com.google.android.material.textfield.TextInputEditText", "Google.Android.Material.TextField.TextInputEditText" },
            { "com.google.android.material.appbar.AppBarLayout", "Google.Android.Material.AppBar.AppBarLayout" },
            { "com.google.android.flexbox.FlexboxLayout", "Android.Flexbox.FlexboxLayout" },
        };

        private readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public virtual Context Context => context;

        public static LayoutInflater From(Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            // Each call makes a new inflater, where Android returns the one held by the context's
            // system service.
            return new LayoutInflater(context);
        }

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// Inflates res/layout/&lt;name&gt;. With a root and attachToRoot the tree is added to it and the
        /// root is returned; with a root only, the root makes the tree's layout params.
        /// </summary>
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var document = LayoutDocument(resource);
            var element = document.Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var attrs = new XmlAttributeSet(element);
            var view = CreateView(element, attrs);
            ViewGroup.LayoutParams lp = null;
            if (root != null)
            {
                lp = root.GenerateLayoutParamsFor(attrs);
                // The tree gets the root's layout params without the layout request that setting
                // LayoutParameters makes.
                if (!attachToRoot) view.SetLayoutParametersQuietly(lp);
            }
            InflateChildren(element, view);
            view.FinishInflate();
            if (root != null && attachToRoot)
            {
                root.AddView(view, lp);
                return root;
            }
            return view;
        }

        private static XDocument LayoutDocument(int resource)
        {
            if (!ResourceIdManager.TryGetName(resource, out var type, out var name) || type != "layout")
            {
                throw new Android.Content.Res.Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x"));
            }
            return ResourceStore.Document("layout", name)
                ?? throw new Android.Content.Res.Resources.NotFoundException("Layout resource res/layout/" + name + ".xml is not embedded (ID #0x" + resource.ToString("x") + ")");
        }

        private void InflateChildren(XElement element, View parent)
        {
            foreach (var child in element.Elements())
            {
                var tag = child.Name.LocalName;
                // Both tags are skipped: Android focuses the parent for requestFocus and sets a
                // keyed tag on it for tag.
                if (tag == "requestFocus" || tag == "tag") continue;
                if (!(parent is ViewGroup group))
                {
                    throw new InflateException("<" + element.Name.LocalName + "> is not a ViewGroup and cannot hold <" + tag + ">");
                }
                if (tag == "include")
                {
                    Include(child, group);
                    continue;
                }
                if (tag == "merge") throw new InflateException("<merge /> must be the root element");
                var attrs = new XmlAttributeSet(child);
                var view = CreateView(child, attrs);
                var lp = group.GenerateLayoutParamsFor(attrs);
                InflateChildren(child, view);
                view.FinishInflate();
                group.AddView(view, lp);
            }
        }

        private void Include(XElement include, ViewGroup parent)
        {
            var layout = (string)include.Attribute("layout");
            if (layout == null || !ResourceStore.TryParseReference(layout, out _, out var name))
            {
                throw new InflateException("You must specify a valid layout reference in <include>");
            }
            var document = ResourceStore.Document("layout", name) ?? throw new InflateException("<include> names a missing layout: " + layout);
            var element = document.Root;
            if (element.Name.LocalName == "merge")
            {
                InflateChildren(element, parent);
                return;
            }
            var attrs = new XmlAttributeSet(element);
            var view = CreateView(element, attrs);
            var includeAttrs = new XmlAttributeSet(include);
            ViewGroup.LayoutParams lp = includeAttrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "layout_width") != null
                && includeAttrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "layout_height") != null
                ? parent.GenerateLayoutParamsFor(includeAttrs)
                : parent.GenerateLayoutParamsFor(attrs);
            InflateChildren(element, view);
            view.FinishInflate();
            var id = includeAttrs.IdAttribute;
            if (id != null) view.Id = XmlAttributeSet.ResolveId(id);
            var visibility = includeAttrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "visibility");
            if (visibility != null) view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            parent.AddView(view, lp);
        }

        private View CreateView(XElement element, XmlAttributeSet attrs)
        {
            var tag = element.Name.LocalName;
            if (tag == "view") tag = attrs.ClassAttribute ?? throw new InflateException("<view> without class");
            var type = ViewType(tag) ?? throw new InflateException("Binary XML: Error inflating class " + tag + " (no such view type)");
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InflateException("Binary XML: Error inflating class " + tag + ": no (Context, IAttributeSet) constructor");
            try
            {
                return (View)ctor.Invoke(new object[] { context, attrs });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML: Error inflating class " + tag + ": " + e.InnerException?.Message) { Source = e.InnerException?.ToString() };
            }
        }

        /// <summary>The view type of a layout tag: framework simple names, library Java names, or full C# names.</summary>
        internal static Type ViewType(string tag)
        {
            // Types are looked up only in the loaded assemblies, where Android loads the Java
            // class; whatever the lookup returns, null included, is cached for the tag.
            return types.GetOrAdd(tag, t =>
            {
                var mono = typeof(LayoutInflater).Assembly;
                if (!t.Contains("."))
                {
                    return mono.GetType("Android.Widget." + t) ?? mono.GetType("Android.Views." + t) ?? mono.GetType("Android.Webkit." + t);
                }
                if (javaNames.TryGetValue(t, out var csharp)) return mono.GetType(csharp);
                var found = FindType(t);
                if (found != null) return found;
                // A library class not in the table: match the package case-insensitively.
                var dot = t.LastIndexOf('.');
                var simple = t.Substring(dot + 1);
                var package = t.Substring(0, dot).Replace("com.google.android.", "google.android.").Replace(".", string.Empty);
                return mono.GetTypes().FirstOrDefault(x => x.Name == simple && typeof(View).IsAssignableFrom(x)
                    && string.Equals((x.Namespace ?? string.Empty).Replace(".", string.Empty), package, StringComparison.OrdinalIgnoreCase));
            });
        }

        private static Type FindType(string fullName)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(fullName, false);
                if (type != null && typeof(View).IsAssignableFrom(type)) return type;
            }
            return null;
        }
    }
}
