/*
 * Wraps an array of TrainingSession entries, each with Intensity defaulting to -1, as Result.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class TrainingSessionResponse : BaseResponse
    {
        public TrainingSession[] Result;
    }
}
