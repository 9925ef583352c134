// Stand-in for Android.Icu.Text (DateFormatSymbols) of Mono.Android.
using System.Globalization;

namespace Android.Icu.Text
{
    public class DateFormatSymbols : Java.Lang.Object
    {
        /// <summary>Month names of the current culture (ICU returns the 12 months).</summary>
        public virtual string[] GetMonths()
        {
            var names = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
            var result = new string[12];
            System.Array.Copy(names, result, 12);
            return result;
        }
    }
}
