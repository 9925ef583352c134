/*
 * BaseResponse whose Result lists TrainingSession entries, each with a date, an hour and an
 * optional training unit link.
 */
using System.Collections.Generic;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class TrainingSessionResponse : BaseResponse
    {
        public List<TrainingSession> Result { get; set; }
    }
}
