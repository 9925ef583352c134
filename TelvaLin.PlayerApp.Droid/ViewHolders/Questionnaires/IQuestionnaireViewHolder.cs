/*
 * Contract for questionnaire view holders, filled from one feedback question and a visualization
 * mode.
 */
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    public interface IQuestionnaireViewHolder
    {
        void Setup(FeedbackQuestionModel question, VisualizationMode viewMode);
    }
}
