using System;

namespace BELDEREN.Common.Core.Data.Domain.Health
{
    /// <summary>
    /// Whether health data was ever sent to the server, and when last.
    /// </summary>
    public class LastUpdateHealth
    {
        public bool AlreadyUpdated { get; set; }
        public DateTime LastUpdateDate { get; set; }
    }
}
