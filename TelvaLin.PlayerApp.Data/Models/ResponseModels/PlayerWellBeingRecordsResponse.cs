/*
 * Wraps a List of PlayerWellBeingRecord entries, each with its pain records, as Result.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class PlayerWellBeingRecordsResponse : BaseResponse
    {
        public List<PlayerWellBeingRecord> Result;
    }
}
