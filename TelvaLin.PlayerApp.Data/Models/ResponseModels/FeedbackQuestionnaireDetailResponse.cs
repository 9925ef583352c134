/*
 * Wraps one full questionnaire, with its questions, as the Result property.
 */
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class FeedbackQuestionnaireDetailResponse : BaseResponse
    {
        public FeedbackQuestionnaire Result { get; set; }
    }
}
