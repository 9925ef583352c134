/*
 * Shows one training-content cell labelled by its phase type and forwards taps to an action
 * supplied by the caller. SetHolder stores the context and the action, sets the label, and
 * registers the private CellClick handler on the cell layout. CellClick then runs whatever action
 * the latest SetHolder stored.
 */
using Android.Views;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Widget;
using Android.Content;
using System;
using TelvaLin.PlayerApp.Data.Enums;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class TrainingDetailContentsViewHolder : BaseViewHolder
    {
        #region Views

        readonly RelativeLayout view;
        readonly TextView name;

        #endregion

        Context context;
        Action cellClick;

        public TrainingDetailContentsViewHolder(View itemView) : base(itemView)
        {
            view = itemView.FindViewById<RelativeLayout>(Resource.Id.explainContentsCell);
            name = itemView.FindViewById<TextView>(Resource.Id.cellName);
        }

        public void SetHolder(Context context, TrainingPhaseType trainingPhaseType, Action cellClick)
        {
            // Stored before GetLabel runs, because GetLabel reads its strings through this field.
            this.context = context;
            name.Text = GetLabel(trainingPhaseType);
            this.cellClick = cellClick;
            // The handler reads cellClick only when tapped, so a rebind that stores a new action
            // changes what later taps run.
            SetClick(view, CellClick);
        }

        private void CellClick(object sender, EventArgs eventArgs)
        {
            // With no action stored, a tap does nothing.
            cellClick?.Invoke();
        }

        private string GetLabel(TrainingPhaseType trainingPhaseType)
        {
            switch (trainingPhaseType)
            {
                case TrainingPhaseType.Initial:
                    return context.Resources.GetString(Resource.String.training_detail_content_initial);
                case TrainingPhaseType.Principal:
                    return context.Resources.GetString(Resource.String.training_detail_content_principal);
                case TrainingPhaseType.Complementary:
                    return context.Resources.GetString(Resource.String.training_detail_content_complementary);
                case TrainingPhaseType.Final:
                    return context.Resources.GetString(Resource.String.training_detail_content_final);
                case TrainingPhaseType.DeterminedCondition:
                    return context.Resources.GetString(Resource.String.training_detail_content_determined_condition);
                // Any phase type without a case, including values outside the five listed, shows a
                // dash.
                default:
                    return "-";
            }
        }
    }
}
