/*
 * BaseResponse carrying one TrainingUnit in a public Result field.
 */
using TelvaLin.Coach.Data.Domain.Training;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class TrainingUnitResponse : BaseResponse
    {
        public TrainingUnit Result;

    }
}
