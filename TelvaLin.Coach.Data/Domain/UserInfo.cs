/*
 * Holds only the user's notification count as an int.
 */
namespace TelvaLin.Coach.Data.Domain
{
    public class UserInfo
    {
        public int NotificationCount { get; set; }
    }
}
