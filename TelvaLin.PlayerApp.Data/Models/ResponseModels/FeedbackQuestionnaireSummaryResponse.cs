/*
 * Wraps questionnaire summaries as an IList Result property, each able to compute its display
 * colour.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class FeedbackQuestionnaireSummaryResponse : BaseResponse
    {
        public IList<FeedbackQuestionnaireSummary> Result { get; set; }
    }
}
