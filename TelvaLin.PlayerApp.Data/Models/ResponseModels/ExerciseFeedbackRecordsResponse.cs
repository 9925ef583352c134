/*
 * Wraps several ExerciseFeedbackRecord entries as an IList Result on top of BaseResponse.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class ExerciseFeedbackRecordsResponse : BaseResponse
    {
        public IList<ExerciseFeedbackRecord> Result;
    }
}
