/*
 * BaseResponse carrying one TrainingControl, with players and goalkeepers split, in a public
 * Result field.
 */
using TelvaLin.Coach.Data.Domain.Training;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class TrainingControlResponse : BaseResponse
    {
        public TrainingControl Result;
    }
}
