using System;
using System.Collections.Generic;

namespace BELDEREN.Common.Core.Data.Domain.Health
{
    /// <summary>
    /// The health data read from the device for a period, sent to the server as is.
    /// </summary>
    public class UpdateHealth
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// One entry per day of the period that has data.
        /// </summary>
        public List<DailyHealth> Days { get; set; } = new List<DailyHealth>();
    }
}
