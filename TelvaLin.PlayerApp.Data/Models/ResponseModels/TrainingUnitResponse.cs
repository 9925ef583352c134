/*
 * Wraps one TrainingUnit value as Result on top of BaseResponse.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class TrainingUnitResponse : BaseResponse
    {
        public TrainingUnit Result;
    }
}
