/*
 * BaseResponse whose Result holds a list of TeamStatusPlayer entries, including injury counts.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class ServiceResultOfListOfTeamStatusPlayer : BaseResponse
    {
        public List<TeamStatusPlayer> Result { get; set; }
    }
}
