/*
 * Fills a training row with duration, team, start hour, place and coach. The constructor finds the
 * five labels, and SetHolder overwrites their text on every bind.
 */
using Android.Views;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using static System.Linq.Enumerable;
using Android.Widget;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class TrainingViewHolder : BaseViewHolder
    {
        #region Views

        readonly TextView durationLabel;
        readonly TextView teamLabel;
        readonly TextView hourLabel;
        readonly TextView placeLabel;
        readonly TextView coachLabel;

        #endregion

        public TrainingViewHolder(View itemView) : base(itemView)
        {
            durationLabel = itemView.FindViewById<TextView>(Resource.Id.duration);
            teamLabel = itemView.FindViewById<TextView>(Resource.Id.teamLabel);
            hourLabel = itemView.FindViewById<TextView>(Resource.Id.hour);
            placeLabel = itemView.FindViewById<TextView>(Resource.Id.place);
            coachLabel = itemView.FindViewById<TextView>(Resource.Id.coach);

            // Hidden once when the holder is created; SetHolder sets this label's text but never
            // changes its visibility.
            coachLabel.Visibility = ViewStates.Gone;
        }

        public void SetHolder(TrainingItem trainingItem)
        {
            // Uses the value's default ToString with no unit added.
            durationLabel.Text = trainingItem.TotalTime.ToString();
            teamLabel.Text = trainingItem.TeamName;
            // HH gives a zero-padded 24-hour clock, for example 08:30, unlike the unpadded H:mm of
            // agenda rows.
            hourLabel.Text = trainingItem.Date.ToString("HH:mm");
            placeLabel.Text = trainingItem.Local;
            coachLabel.Text = trainingItem.CoachName;
        }
    }
}
