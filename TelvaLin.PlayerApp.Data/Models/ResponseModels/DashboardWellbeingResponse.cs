/*
 * Wraps a list of WellbeingStatistic entries as Result on top of BaseResponse.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class DashboardWellbeingResponse : BaseResponse
    {
        public IList<WellbeingStatistic> Result;
    }
}
