/*
 * Shows one training phase as a clickable row, labelled with the phase name from the given
 * context's resources. SetHolder stores the context before building the label, because GetLabel
 * reads it. It also stores the click action before wiring the row's click to CellClick, which runs
 * whatever action was stored last.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Data.Enums;
using BELDEREN.Common.Droid.ViewHolders;
using Resource = TelvaLin.Coach.Droid.Resource;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class TrainingDetailContentsViewHolder : BaseViewHolder
    {
        private readonly RelativeLayout view;
        private readonly TextView name;
        /// <summary>
        /// Set on each SetHolder call and read by GetLabel.
        /// </summary>
        private Context context;
        /// <summary>
        /// Replaced on each bind, so a recycled row runs the action of the item it currently shows;
        /// null means a click does nothing.
        /// </summary>
        private Action cellClick;

        public TrainingDetailContentsViewHolder(View itemView) : base(itemView)
        {
            view = itemView.FindViewById<RelativeLayout>(Resource.Id.cellView);
            name = itemView.FindViewById<TextView>(Resource.Id.name);
        }

        public void SetHolder(Context context, TrainingPhaseType trainingPhaseType, Action cellClick)
        {
            this.context = context;
            name.Text = GetLabel(trainingPhaseType);
            this.cellClick = cellClick;

            // SetClick comes from BaseViewHolder; the row view is the click target.
            SetClick(view, CellClick);
        }

        private void CellClick(object sender, EventArgs eventArgs)
        {
            cellClick?.Invoke();
        }

        private string GetLabel(TrainingPhaseType trainingPhaseType)
        {
            switch (trainingPhaseType)
            {
                case TrainingPhaseType.Reactivation:
                    return context.Resources.GetString(TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeReactivation);
                
                case TrainingPhaseType.Preparation:
                    return context.Resources.GetString(TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypePreparation);
                
                case TrainingPhaseType.Field:
                    return context.Resources.GetString(TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeField);
                
                case TrainingPhaseType.Cooldown:
                    return context.Resources.GetString(TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeCooldown);
                
                case TrainingPhaseType.Report:
                    return context.Resources.GetString(TelvaLin.Coach.Droid.Resource.String.TrainingPhaseTypeReport);
                
                default:
                    // Unlisted phase types show a dash instead of a label.
                    return "-";
            }
        }
    }
}
