using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace BELDEREN.Common.Core.Data.Models.ResponseModels
{
    /// <summary>
    /// The answer to an update; only Success tells the outcome.
    /// </summary>
    public class UpdateStatusNotificationResponse : BaseResponse
    {
    }
}
