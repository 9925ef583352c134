/*
 * Wraps intensity points, one IntensityStatistic per date, as Result on top of BaseResponse.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class DashboardIntensityResponse : BaseResponse
    {
        public IList<IntensityStatistic> Result;
    }
}
