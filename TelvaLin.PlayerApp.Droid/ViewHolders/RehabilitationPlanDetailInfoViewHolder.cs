/*
 * Fills the header card of a rehabilitation plan with a duration and four dates. Each card is
 * hidden when its source value is missing. It derives from the plain RecyclerView.ViewHolder, not
 * from BaseViewHolder, and keeps no state beyond the view references.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class RehabilitationPlanDetailInfoViewHolder : RecyclerView.ViewHolder
    {
        private readonly DataCardView durationLabel;
        private readonly DataCardView startDateLabel;
        private readonly DataCardView endDateLabel;
        private readonly DataCardView trainingPlanInitialDateLabel;
        private readonly DataCardView trainingPlanFinalDateLabel;

        public RehabilitationPlanDetailInfoViewHolder(View itemView) : base(itemView)
        {
            this.durationLabel = itemView.FindViewById<DataCardView>(Resource.Id.duration_label);
            this.startDateLabel = itemView.FindViewById<DataCardView>(Resource.Id.start_date_label);
            this.endDateLabel = itemView.FindViewById<DataCardView>(Resource.Id.end_date_label);
            this.trainingPlanInitialDateLabel = itemView.FindViewById<DataCardView>(Resource.Id.training_plan_initial_date_label);
            this.trainingPlanFinalDateLabel = itemView.FindViewById<DataCardView>(Resource.Id.training_plan_end_date_label);
        }

        /// <summary>
        /// rehabilitationPlan must not be null, because every member is read without a check.
        /// </summary>
        public void Update(RehabilitationPlan rehabilitationPlan)
        {
            this.durationLabel.Visibility = !string.IsNullOrWhiteSpace(rehabilitationPlan.TotalVolume) ? ViewStates.Visible : ViewStates.Gone;
            // The value is set even when the card is hidden. A TotalVolume of "45" shows as 45'
            // with an apostrophe appended.
            this.durationLabel.Value = rehabilitationPlan.TotalVolume + "'";

            this.startDateLabel.Visibility = rehabilitationPlan.TrainingInitialDate.HasValue ? ViewStates.Visible : ViewStates.Gone;
            // Dates are shown as day-month-year, with two digits for the day and month and four
            // for the year. A missing date leaves Value null and the card Gone.
            this.startDateLabel.Value = rehabilitationPlan.TrainingInitialDate?.ToString("dd-MM-yyyy");
            
            // TeamReIntegrationDate is the source for the end-date card.
            this.endDateLabel.Visibility = rehabilitationPlan.TeamReIntegrationDate.HasValue ? ViewStates.Visible : ViewStates.Gone;
            this.endDateLabel.Value = rehabilitationPlan.TeamReIntegrationDate?.ToString("dd-MM-yyyy");
            
            this.trainingPlanInitialDateLabel.Visibility = rehabilitationPlan.TrainingPlanInitialDate.HasValue ? ViewStates.Visible : ViewStates.Gone;
            this.trainingPlanInitialDateLabel.Value = rehabilitationPlan.TrainingPlanInitialDate?.ToString("dd-MM-yyyy");
            
            this.trainingPlanFinalDateLabel.Visibility = rehabilitationPlan.TrainingPlanFinalDate.HasValue ? ViewStates.Visible : ViewStates.Gone;
            this.trainingPlanFinalDateLabel.Value = rehabilitationPlan.TrainingPlanFinalDate?.ToString("dd-MM-yyyy");
        }
    }
}
