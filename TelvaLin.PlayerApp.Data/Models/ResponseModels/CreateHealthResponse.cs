/*
 * Wraps a single boolean outcome as the Result property on top of BaseResponse.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class CreateHealthResponse : BaseResponse
    {
        public bool Result { get; set; }
    }
}
