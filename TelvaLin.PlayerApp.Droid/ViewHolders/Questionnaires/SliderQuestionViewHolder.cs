using Android.Views;
using Android.Widget;
using BELDEREN.Common.Droid.Widgets;
using GalaSoft.MvvmLight.Helpers;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using TelvaLin.PlayerApp.Droid.Converters;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    /// <summary>
    /// A numeric rating question (NRS): the question, its description and a slider whose value is
    /// the answer.
    /// </summary>
    public class SliderQuestionViewHolder : BaseQuestionaireViewHolder
    {
        #region Views

        readonly TextView questionTv;
        readonly TextView descriptionTv;
        readonly SliderWithUiAndTextFeedback questionSlider;

        #endregion

        #region Properties

        protected override FeedbackQuestionModel Question { get; set; }

        #endregion

        #region Constructor

        public SliderQuestionViewHolder(View itemView) : base(itemView)
        {
            questionTv = itemView.FindViewById<TextView>(Resource.Id.questionTv);
            descriptionTv = itemView.FindViewById<TextView>(Resource.Id.descriptionTv);
            questionSlider = itemView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.questionSlider);
        }

        #endregion

        /// <summary>
        /// Fills the texts and binds the slider to the question's Answer, both ways.
        /// </summary>
        public override void Setup(FeedbackQuestionModel question, VisualizationMode viewMode)
        {
            Question = question;
            questionTv.Text = Question.Question;
            descriptionTv.Text = Question.Description;
            descriptionTv.Visibility = string.IsNullOrWhiteSpace(Question.Description) ? ViewStates.Gone : ViewStates.Visible;
            // The overlay blocks the slider unless the questionnaire can be edited.
            ClickBlockView.Visibility = viewMode != VisualizationMode.Edit ? ViewStates.Visible : ViewStates.Gone;

            bindings.Add(this.SetBinding(() => Question.Answer, () => questionSlider.Progress, BindingMode.TwoWay)
                        .ConvertSourceToTarget(answer => SliderQuestionConverter.ConvertStringToInt(answer))
                        .ConvertTargetToSource(value => SliderQuestionConverter.ConvertIntToString(value)));
        }
    }
}
