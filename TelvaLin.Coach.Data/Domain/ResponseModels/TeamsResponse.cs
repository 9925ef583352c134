/*
 * BaseResponse whose Result is a public field listing Team items with selection state.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class TeamsResponse : BaseResponse
    {
        public List<Team> Result;
    }
}
