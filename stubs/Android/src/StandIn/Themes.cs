// Stand-in for Android's theme resolution (the host's part): whether an activity's theme gives the window an action bar.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Android.StandIn
{
    internal static class Themes
    {
        /// <summary>The activity's theme name: [Activity(Theme)] or else [Application(Theme)].</summary>
        internal static string ThemeOf(Activity activity)
        {
            var theme = activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Theme
                ?? AppRuntime.Application?.GetType().GetCustomAttribute<ApplicationAttribute>()?.Theme;
            return theme;
        }

        /// <summary>
        /// Follows the style's parents in res/values: windowActionBar=false or windowNoTitle=true, or a
        /// NoActionBar parent, means no action bar; a platform theme (Theme.AppCompat...) otherwise has
        /// one. An app style whose parents end without a platform theme sets no action bar. No theme at
        /// all is taken as the app template's AppCompat theme, with an action bar.
        /// </summary>
        internal static bool HasWindowActionBar(string theme)
        {
            var name = theme;
            if (name == null) return true;
            for (var depth = 0; depth < 20 && name != null; depth++)
            {
                if (name.StartsWith("@style/")) name = name.Substring(7);
                if (name.StartsWith("@android:style/")) name = name.Substring(15);
                if (name.IndexOf("NoActionBar", StringComparison.OrdinalIgnoreCase) >= 0) return false;
                var style = ResourceStore.Element("style", name);
                if (style == null)
                {
                    if (IsPlatformTheme(name)) return true;
                    // Implicit parent through the dotted name.
                    var dot = name.LastIndexOf('.');
                    if (dot > 0)
                    {
                        name = name.Substring(0, dot);
                        continue;
                    }
                    return false;
                }
                foreach (var item in style.Elements("item"))
                {
                    var key = ((string)item.Attribute("name"))?.Replace("android:", string.Empty);
                    var value = item.Value.Trim();
                    if (key == "windowActionBar") return value != "false";
                    if (key == "windowNoTitle" && value == "true") return false;
                }
                var parent = (string)style.Attribute("parent");
                if (parent == null)
                {
                    var raw = (string)style.Attribute("name");
                    var dot = raw.LastIndexOf('.');
                    parent = dot > 0 ? raw.Substring(0, dot) : null;
                }
                name = parent;
            }
            return false;
        }

        private static bool IsPlatformTheme(string name)
        {
            return name.StartsWith("Theme.", StringComparison.Ordinal) || name.StartsWith("android:", StringComparison.Ordinal)
                || name.Contains("AppCompat") || name.Contains("MaterialComponents") || name.Contains("Material3");
        }
    }
}
