/*
 * Fills a rehabilitation plan row and makes the whole row clickable. SetHolder writes the total
 * volume, injury, plan type and date interval, then passes the caller's selectPlan handler to the
 * base SetClick for the root view.
 */
using System;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Enums;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class RehabilitationPlanItemViewHolder : BaseViewHolder
    {
        #region Views

        private readonly View HolderView;
        private readonly TextView PlanTotalValueTextView;
        private readonly TextView InjuryDescTextView;
        private readonly TextView PlanTypeTextView;
        private readonly TextView DateIntervalTextView;

        #endregion

        public RehabilitationPlanItemViewHolder(View itemView) : base(itemView)
        {
            HolderView = itemView;
            PlanTotalValueTextView = itemView.FindViewById<TextView>(Resource.Id.planTotalValueTextView);
            InjuryDescTextView = itemView.FindViewById<TextView>(Resource.Id.planInjuryDescTextView);
            PlanTypeTextView = itemView.FindViewById<TextView>(Resource.Id.planTypeTextView);
            DateIntervalTextView = itemView.FindViewById<TextView>(Resource.Id.planDateInterval);
        }

        public void SetHolder(RehabilitationPlan rehabPlan, EventHandler selectPlan)
        {
            // A volume of 30 shows as 30', while a null or blank volume leaves the text empty
            // rather than showing a bare apostrophe.
            PlanTotalValueTextView.Text = !string.IsNullOrWhiteSpace(rehabPlan.TotalVolume) ? $"{rehabPlan.TotalVolume}'" : string.Empty;
            InjuryDescTextView.Text = rehabPlan.Injury;
            // Only Cardiotraining gets its own label; every other plan type shows the coordination
            // label.
            PlanTypeTextView.Text = InjuryDescTextView.Context.GetString(rehabPlan.Type == RehabilitationEnum.Cardiotraining ? Resource.String.training_activity_Cardiotraining : Resource.String.training_activity_Coordination);

            // Both dates are optional. A missing date stays null, and string.Format renders null
            // as empty text, so that side of the interval is blank.
            var startDate = rehabPlan.TrainingPlanInitialDate?.ToString("dd-MM-yyyy");
            var endDate = rehabPlan.TrainingPlanFinalDate?.ToString("dd-MM-yyyy");

            DateIntervalTextView.Text = string.Format(DateIntervalTextView.Context.GetString(Resource.String.medical_data_training_interval), startDate, endDate);

            // The click target is the root item view kept in HolderView.
            SetClick(HolderView, selectPlan);
        }
    }
}
