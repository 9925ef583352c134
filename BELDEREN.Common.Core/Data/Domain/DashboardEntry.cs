using System;

namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// A point of a dashboard chart: the day, its position on the x axis and its value.
    /// </summary>
    public class DashboardEntry
    {
        public DateTime Date { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
