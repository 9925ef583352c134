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
    }
}
