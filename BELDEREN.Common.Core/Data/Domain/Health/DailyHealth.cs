using System;

namespace BELDEREN.Common.Core.Data.Domain.Health
{
    /// <summary>
    /// One day of health data read from the device.
    /// </summary>
    public class DailyHealth
    {
        public DateTime Date { get; set; }
        public int Steps { get; set; }

        /// <summary>
        /// Distance walked or run, in metres.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Active energy burned, in kilocalories.
        /// </summary>
        public double Calories { get; set; }

        /// <summary>
        /// Average heart rate in beats per minute; null when the device recorded none.
        /// </summary>
        public int? AverageHeartRate { get; set; }
    }
}
