/*
 * Shows a team name in the single text label of a list row; SetHolder replaces the text on each
 * bind.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class WellBeingTeamViewHolder : BaseViewHolder
    {
        private TextView teamLabel;

        public WellBeingTeamViewHolder(View itemView) : base(itemView)
        {
            teamLabel = itemView.FindViewById<TextView>(Resource.Id.teamLabel);
        }

        public void SetHolder(string team)
        {
            teamLabel.Text = team;
        }
    }
}
