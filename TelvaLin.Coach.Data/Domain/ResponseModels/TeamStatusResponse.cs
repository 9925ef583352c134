/*
 * BaseResponse whose Result property holds a list of TeamStatus entries.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class TeamStatusResponse : BaseResponse
    {
        public List<TeamStatus> Result { get; set; }
    }
}
