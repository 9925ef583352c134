using System.Globalization;
using BELDEREN.Common.Core.Data.Domain;

namespace BELDEREN.Common.Core.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// The event's time range, e.g. "9:30 - 11:00"; empty for an all-day event.
        /// </summary>
        public static string BuildEventTimeString(CalendarEvent calendarEvent)
        {
            if (calendarEvent == null || calendarEvent.IsAllDay == true)
                return string.Empty;

            return string.Format(CultureInfo.InvariantCulture, "{0:H:mm} - {1:H:mm}", calendarEvent.StartDate, calendarEvent.EndDate);
        }
    }
}
