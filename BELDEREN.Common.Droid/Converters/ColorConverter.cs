using Android.Graphics;

namespace BELDEREN.Common.Droid.Converters
{
    /// <summary>
    /// Colours given as hex strings by the server and the models (e.g. "#02875A").
    /// </summary>
    public static class ColorConverter
    {
        #region Methods
        /// <summary>
        /// The colour of a "#RRGGBB" or "#AARRGGBB" string; a missing colour is transparent.
        /// </summary>
        public static Color Convert(string color)
        {
            if (string.IsNullOrWhiteSpace(color))
            {
                return Color.Transparent;
            }

            return Color.ParseColor(color.Trim());
        }
        #endregion
    }
}
