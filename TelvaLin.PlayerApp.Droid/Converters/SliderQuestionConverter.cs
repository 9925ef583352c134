using System.Globalization;

namespace TelvaLin.PlayerApp.Droid.Converters
{
    /// <summary>
    /// A slider question keeps its answer as text, while the slider holds a number; the bindings
    /// convert between the two with these.
    /// </summary>
    public static class SliderQuestionConverter
    {
        #region Methods
        /// <summary>
        /// The answer's number; a blank or non-numeric answer puts the slider at 0, its minimum.
        /// </summary>
        public static int ConvertStringToInt(string answer)
        {
            return int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        /// <summary>
        /// The slider's value as the answer's text.
        /// </summary>
        public static string ConvertIntToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
