/*
 * Shows one training entry: total duration, team, start time as 24-hour HH:mm, and place. The
 * coach label is hidden in the constructor; SetHolder still writes the coach name to it but never
 * changes its visibility.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class TrainingViewHolder : BaseViewHolder
    {
        readonly TextView durationLabel;
        readonly TextView teamLabel;
        readonly TextView hourLabel;
        readonly TextView placeLabel;
        readonly TextView coachLabel;

        public TrainingViewHolder(View itemView) : base(itemView)
        {
            durationLabel = itemView.FindViewById<TextView>(Resource.Id.durationLabel);
            teamLabel = itemView.FindViewById<TextView>(Resource.Id.teamLabel);
            hourLabel = itemView.FindViewById<TextView>(Resource.Id.hourLabel);
            placeLabel = itemView.FindViewById<TextView>(Resource.Id.placeLabel);
            coachLabel = itemView.FindViewById<TextView>(Resource.Id.coachLabel);

            // Hidden once at construction. Nothing in this class makes it visible again, so coach
            // names are written but not shown.
            coachLabel.Visibility = ViewStates.Gone;
        }

        public void SetHolder(TrainingItem trainingItem)
        {
            // TotalTime is shown with its default ToString, with no unit or format applied.
            durationLabel.Text = trainingItem.TotalTime.ToString();
            teamLabel.Text = trainingItem.TeamName;
            // "HH" is the 24-hour clock, so an evening start shows as 18:30, not 06:30.
            hourLabel.Text = trainingItem.Date.ToString("HH:mm");
            placeLabel.Text = trainingItem.Local;
            coachLabel.Text = trainingItem.CoachName;

        }
    }
}
