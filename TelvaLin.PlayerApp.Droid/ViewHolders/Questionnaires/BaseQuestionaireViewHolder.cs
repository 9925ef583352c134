/*
 * Common base for questionnaire rows. It looks up the click-blocking overlay once and makes each
 * subclass supply its own question storage and a Setup that binds a question in a given
 * visualization mode.
 */
using Android.Views;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    public abstract class BaseQuestionaireViewHolder : BaseViewHolder, IQuestionnaireViewHolder
    {
        #region Fields

        /// <summary>
        /// Each subclass declares its own storage; Setup assigns it before anything reads it.
        /// </summary>
        protected abstract FeedbackQuestionModel Question { get; set; }

        protected View ClickBlockView { get; set; }

        #endregion

        #region Constructor

        public BaseQuestionaireViewHolder(View itemView) : base(itemView)
        {
            // The overlay with id viewMode is shown by subclasses unless the mode is Edit.
            ClickBlockView = itemView.FindViewById(Resource.Id.viewMode);
        }

        #endregion

        public abstract void Setup(FeedbackQuestionModel question, VisualizationMode viewMode);
    }
}
