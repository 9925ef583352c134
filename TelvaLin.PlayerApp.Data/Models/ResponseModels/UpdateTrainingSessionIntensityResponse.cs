/*
 * Wraps a single boolean Result field, not a property, on top of BaseResponse.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class UpdateTrainingSessionIntensityResponse : BaseResponse
    {
        public bool Result;
    }
}
