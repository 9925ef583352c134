using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;

namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// The calls shared by every app's data service.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// The signed-in user's name, photo and notification count.
        /// </summary>
        Task<ServiceResponse<ServiceResultOfUserInfo>> GetInfoAsync();

        /// <summary>
        /// The signed-in user's notifications.
        /// </summary>
        Task<ServiceResponse<NotificationsResponse>> GetNotificationsAsync();

        /// <summary>
        /// The download URL of a stored file; no request is made.
        /// </summary>
        string GetFileFromToken(string token);
    }
}
