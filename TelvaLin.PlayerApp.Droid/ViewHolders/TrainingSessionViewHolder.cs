/*
 * Binds one training session row: team name, date, time, and a color marker that shows whether the
 * session has an intensity. A tap anywhere on the row hands the session to an async callback. The
 * session and the callback stay in fields until Clean clears them.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using Resource = TelvaLin.PlayerApp.Droid.Resource;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class TrainingSessionViewHolder : BaseViewHolder
    {
        private readonly View colorMarker;
        private readonly TextView teamLabel;
        private readonly TextView dateLabel;
        private readonly TextView hourLabel;

        private TrainingSession trainingSession;
        private Func<TrainingSession, Task> onClick;

        public TrainingSessionViewHolder(View itemView) : base(itemView)
        {
            this.colorMarker = base.ItemView.FindViewById<View>(Resource.Id.color_marker);
            this.teamLabel = base.ItemView.FindViewById<TextView>(Resource.Id.team_label);
            this.dateLabel = base.ItemView.FindViewById<TextView>(Resource.Id.date_label);
            this.hourLabel = base.ItemView.FindViewById<TextView>(Resource.Id.hour_label);
        }

        public void SetTrainingSession(TrainingSession trainingSession, Func<TrainingSession, Task> onSessionClick)
        {
            this.onClick = onSessionClick;
            this.trainingSession = trainingSession;
            // Games show the team name alone. Other sessions prefix it with the label_team string
            // and a space.
            this.teamLabel.Text = trainingSession.IsGame ? trainingSession.TeamName : this.ItemView.Context.GetString(Resource.String.label_team) + " " + trainingSession.TeamName;
            this.dateLabel.Text = trainingSession.Date.ToString("dd-MM-yyyy");
            // H gives the hour in 24-hour form without a leading zero, for example 9:05 or 14:30.
            this.hourLabel.Text = trainingSession.Date.ToString("H:mm");
            // White marks a session with no intensity yet. Any recorded intensity gives the accent
            // color.
            var color = !trainingSession.Intensity.HasValue ? Android.Resource.Color.White : Resource.Color.accent;
            this.colorMarker.BackgroundTintList = ContextCompat.GetColorStateList(this.ItemView.Context, color);
            SetClick(ItemView, OnClickEvent);
        }

        public override void Clean()
        {
            base.Clean();
            this.trainingSession = null;
            this.onClick = null;
        }

        /// <summary>
        /// Declared async void because it is an event handler. The awaited callback receives the
        /// session stored at bind time.
        /// </summary>
        private async void OnClickEvent(object sender, EventArgs e)
        {
            if (onClick != null)
                await onClick(this.trainingSession);
        }
    }
}
