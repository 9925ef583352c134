/*
 * Binds a questionnaire summary row. It shows a color indicator tinted from the questionnaire's
 * color and the questionnaire's name. A tap anywhere on the row runs the given command with the
 * row's adapter position.
 */
using System;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class QuestionnaireViewHolder : BaseViewHolder
    {
        private readonly View colorIndicator;
        private readonly TextView nameLabel;
        private readonly TextView dateLabel;
        private readonly TextView estimatedTimeLabel;
        private RelayCommand<int> onClick;

        public QuestionnaireViewHolder(View itemView) : base(itemView)
        {
            colorIndicator = itemView.FindViewById<View>(Resource.Id.questionnaire_team_color_indicator);
            nameLabel = itemView.FindViewById<TextView>(Resource.Id.questionnaire_name_label);
            // The name field is filled; the date and estimated time fields are looked up but
            // never set by this holder.
            dateLabel = itemView.FindViewById<TextView>(Resource.Id.questinnaire_date_label);
            estimatedTimeLabel = itemView.FindViewById<TextView>(Resource.Id.questionnaire_form_estimated_time_label);
        }

        public void SetHolder(FeedbackQuestionnaireSummary item, RelayCommand<int> clickCommand)
        {
            this.onClick = clickCommand;
            this.colorIndicator.BackgroundTintList = ColorStateList.ValueOf(ColorConverter.Convert(item.QuestionnaireColor)); 
            this.nameLabel.Text = item.QuestionnaireName;
            // Each bind adds one more subscription, so Clean must run before the holder is bound
            // again. Otherwise one tap executes the command once per subscription.
            ItemView.Click += OnClickAction;
        }

        private void OnClickAction(object sender, EventArgs e)
        {
            // The position is read at tap time, not at bind time, so it matches the row's current
            // place in the adapter.
            onClick?.Execute(AdapterPosition);
        }

        public override void Clean()
        {
            base.Clean();
            // The command and the handler are dropped together, which keeps a recycled row from
            // invoking a previous owner's command.
            onClick = null;
            ItemView.Click -= OnClickAction;
        }

    }
}
