/*
 * Wraps a List of questionnaire summaries as Result, each computing its own display colour.
 */
using System.Collections.Generic;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class CalendarQuestionnaireResponse : BaseResponse
    {
        public List<FeedbackQuestionnaireSummary> Result;
    }
}
