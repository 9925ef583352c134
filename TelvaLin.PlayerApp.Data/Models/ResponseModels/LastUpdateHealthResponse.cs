/*
 * Wraps a LastUpdateHealth value as the Result property on top of BaseResponse.
 */
using BELDEREN.Common.Core.Data.Domain.Health;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class LastUpdateHealthResponse : BaseResponse
    {
        public LastUpdateHealth Result { get; set; }
    }
}
