/*
 * Questionnaire row for a urine question. The constructor resolves the child views once, and Setup
 * fills the description, sets the click blocker from the visualization mode and then binds the
 * question model to the controls. The slider and observations text are bound two-way, so user
 * edits are written back to the same FeedbackQuestionModel. The observations field's visibility is
 * read from HasTextBox only when it is bound.
 */
using Android.Widget;
using TelvaLin.PlayerApp.Droid.Converters;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.TextField;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Themes.FormFields;
using BELDEREN.Common.Droid.Widgets;
using System.Linq.Expressions;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    public class UrineQuestionViewHolder : BaseQuestionaireViewHolder
    {
        private readonly TextView                     descriptionTv;
        private readonly SliderWithUiAndTextFeedback  slider;
        private readonly TextInputLayoutFormField     observationsIL;
        private readonly TextInputEditText            observationsET;

        /// <summary>
        /// Set by Setup; every binding reads through this property, so Setup must assign it before
        /// SetBindings runs.
        /// </summary>
        protected override FeedbackQuestionModel Question { get; set; }

        public UrineQuestionViewHolder(Android.Views.View itemView) : base(itemView)
        {
            descriptionTv  = itemView.FindViewById<TextView>(Resource.Id.urine_questionnaire_question_description_tv);
            slider         = itemView.FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.urine_questionnaire_slider);
            observationsIL = itemView.FindViewById<TextInputLayoutFormField>(Resource.Id.urine_questionnaire_observations_il);
            observationsET = itemView.FindViewById<TextInputEditText>(Resource.Id.urine_questionnaire_observations_et);
        }

        public override void Setup(FeedbackQuestionModel question, VisualizationMode viewMode)
        {
            Question                   = question;
            descriptionTv.Text         = Question.Description;
            // A null or whitespace-only description hides the text view instead of leaving an
            // empty gap.
            descriptionTv.Visibility   = string.IsNullOrWhiteSpace(Question.Description) ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            // ClickBlockView is hidden in Edit mode and shown otherwise, so whether the inputs
            // take touches hangs on this line.
            ClickBlockView.Visibility  = viewMode != VisualizationMode.Edit ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            SetBindings();
        }

        private void SetBindings()
        {
            // Answer is stored as a string while the slider works in ints, so
            // SliderQuestionConverter translates in both directions.
            bindings.Add(this.SetBinding(() => Question.Answer, () => slider.Progress, BindingMode.TwoWay)
                        .ConvertSourceToTarget(answer => SliderQuestionConverter.ConvertStringToInt(answer))
                        .ConvertTargetToSource(value => SliderQuestionConverter.ConvertIntToString(value)));

            // OneTime: the field is shown or hidden from HasTextBox at bind time, and later
            // changes to HasTextBox are not tracked.
            bindings.Add(this.SetBinding(() => Question.HasTextBox, () => observationsIL.Visibility, BindingMode.OneTime)
                        .ConvertSourceToTarget(hasTextBox => VisibilityConverter.ShowIfTrue(hasTextBox)));

            bindings.Add(this.SetBinding(() => Question.Observations, () => observationsET.Text, BindingMode.TwoWay));
        }
    }
}
