/*
 * Wraps a list of NutritionalPlan entries as Result on top of BaseResponse.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class NutritionalPlansResponse : BaseResponse
    {
        public List<NutritionalPlan> Result;
    }
}
