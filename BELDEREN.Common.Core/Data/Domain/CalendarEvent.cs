using System;

namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// An event of the club's calendar.
    /// </summary>
    public class CalendarEvent
    {
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Where the event takes place.
        /// </summary>
        public string Local { get; set; }

        public bool? IsAllDay { get; set; }

        /// <summary>
        /// Hex colour of the event's calendar, e.g. "#02875A".
        /// </summary>
        public string CalendarColor { get; set; }
    }
}
