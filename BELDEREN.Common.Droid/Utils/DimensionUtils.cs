using Android.Content;

namespace BELDEREN.Common.Droid.Utils
{
    /// <summary>
    /// Conversions between pixels and density-independent pixels.
    /// </summary>
    public static class DimensionUtils
    {
        #region Methods
        /// <summary>
        /// Pixels to dp with the screen density of the context (px / density).
        /// </summary>
        public static float ConvertPxToDp(Context context, float px)
        {
            return px / context.Resources.DisplayMetrics.Density;
        }
        #endregion
    }
}
