/*
 * Wraps a single boolean Result property on top of BaseResponse.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.PlayerApp.Data.Models.ResponseModels
{
    public class SaveFeedbackQuestionaireResponse : BaseResponse
    {
        public bool Result { get; set; }
    }
}
