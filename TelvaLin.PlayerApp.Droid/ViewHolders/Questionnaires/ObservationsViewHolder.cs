/*
 * Shows a free-text observations question. Setup stores the question and shows its description
 * only when it is not blank. It shows the click-blocking overlay outside Edit mode and binds the
 * answer to the text field.
 */
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Enums;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.TextField;

namespace TelvaLin.PlayerApp.Droid.ViewHolders.Questionnaires
{
    public class ObservationsViewHolder : BaseQuestionaireViewHolder
    {
        #region Views

        readonly TextInputEditText observationsET;
        readonly TextView descriptionTv;

        #endregion

        #region Properties

        protected override FeedbackQuestionModel Question { get; set; }

        #endregion

        #region Constructor

        public ObservationsViewHolder(View itemView) : base(itemView)
        {
            observationsET = itemView.FindViewById<TextInputEditText>(Resource.Id.observationsET);
            descriptionTv = itemView.FindViewById<TextView>(Resource.Id.descriptionTv);
        }

        #endregion

        public override void Setup(FeedbackQuestionModel question, VisualizationMode viewMode)
        {
            Question = question;
            descriptionTv.Text = Question.Description;
            descriptionTv.Visibility = string.IsNullOrWhiteSpace(Question.Description)
                ? ViewStates.Gone
                : ViewStates.Visible;
            // The overlay is shown unless the mode is Edit.
            ClickBlockView.Visibility = viewMode != VisualizationMode.Edit ? ViewStates.Visible : ViewStates.Gone;

            // Two-way, so an existing answer fills the field and typing writes straight into
            // Question.Answer. The binding is kept in the inherited bindings list.
            bindings.Add(this.SetBinding(() => Question.Answer, () => observationsET.Text, BindingMode.TwoWay));
        }
    }
}
