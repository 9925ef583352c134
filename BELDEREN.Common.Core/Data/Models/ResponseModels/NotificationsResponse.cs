using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace BELDEREN.Common.Core.Data.Models.ResponseModels
{
    /// <summary>
    /// The signed-in user's notifications (GET /api/{AccountModifier}/Notifications/Get).
    /// </summary>
    public class NotificationsResponse : BaseResponse
    {
        public List<Notification> Result { get; set; }
    }
}
