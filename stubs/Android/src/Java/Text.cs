// Stand-in for Java.Text (DateFormatSymbols) of the Java class library binding.
using System.Globalization;

namespace Java.Text
{
    public class DateFormatSymbols : Java.Lang.Object
    {
        /// <summary>Month names of the current culture; as in Java, 13 entries with an empty last one.</summary>
        public virtual string[] GetMonths()
        {
            return (string[])CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Clone();
        }

        public virtual string[] GetShortMonths()
        {
            return (string[])CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames.Clone();
        }

        public virtual string[] GetWeekdays()
        {
            var days = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            var result = new string[8];
            result[0] = string.Empty;
            for (var i = 0; i < 7; i++) result[i + 1] = days[i];
            return result;
        }
    }
}
