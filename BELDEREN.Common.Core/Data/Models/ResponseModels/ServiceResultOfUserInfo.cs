/*
 * The info endpoint's response body: Success plus the signed-in user's name, photo and
 * notification count.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace BELDEREN.Common.Core.Data.Models.ResponseModels
{
    public class ServiceResultOfUserInfo : BaseResponse
    {
        public UserInfo Result { get; set; }
    }
}
