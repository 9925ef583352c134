using Android.Content;
using Android.Util;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Reads the custom attributes the layouts give the library widgets (app:title).
    /// </summary>
    internal static class WidgetAttributes
    {
        #region Constants
        private const string AppNamespace = "http://schemas.android.com/apk/res-auto";
        #endregion

        #region Methods
        /// <summary>
        /// The app:title of the element: a string resource or literal text; null when absent.
        /// </summary>
        internal static string Title(Context context, IAttributeSet attrs)
        {
            if (attrs == null)
            {
                return null;
            }

            var resourceId = attrs.GetAttributeResourceValue(AppNamespace, "title", 0);
            return resourceId != 0 ? context.GetString(resourceId) : attrs.GetAttributeValue(AppNamespace, "title");
        }
        #endregion
    }
}
