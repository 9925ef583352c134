using System;

namespace BELDEREN.Common.Core.Data.Models
{
    /// <summary>
    /// One item of the signed-in user's communication centre (the ones UserInfo.NotificationCount
    /// counts).
    /// </summary>
    public class Notification
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public DateTime Date { get; set; }
    }
}
