using BELDEREN.Common.Core.Data.Domain;

namespace BELDEREN.Common.Core.Data.Models
{
    /// <summary>
    /// The signed-in user as the shared info endpoint returns it.
    /// </summary>
    public class UserInfo
    {
        public string FirstName { get; set; }
        public Photo Photo { get; set; }
        public int NotificationCount { get; set; }
    }
}
