/*
 * BaseResponse carrying a list of NextGame entries as its Result.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class NextGameResponse : BaseResponse
    {
        public List<NextGame> Result { get; set; }
    }
}
