/*
 * Binds a player's daily well-being record: a round photo or tinted placeholder, the name, the
 * hours slept, five feedback icons, and a position tag. Hours slept are shown only when both bed
 * and wake times exist, and Difference works them out from time-of-day values across midnight.
 * UpdateFeedBackImages maps each score to an icon through PlayerFeedBackUtils. The position tag's
 * drawable and initials come from PlayerPositionHelper, and its color string from the
 * GetPositionColor extension.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Extensions;
using BELDEREN.Common.Droid.Helpers;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using System;
using Color = Android.Graphics.Color;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class WellBeingPlayerReportViewHolder : BaseViewHolder
    {
        BindableImageView playerProfileImageView { get; set; }
        ImageView hoursOfSleepImageView { get; set; }
        ImageView readinessImageView { get; set; }
        ImageView painImageView { get; set; }
        ImageView stressImageView { get; set; }
        ImageView moodImageView { get; set; }
        TextView playerNameTextView { get; set; }
        TextView hoursSleptTextView { get; set; }
        TextView playerPositionTextView { get; set; }
        LinearLayout feedBackImagesLinearLayout { get; set; }
        LinearLayout feedBackLinearLayout { get; set; }

        public WellBeingPlayerReportViewHolder(View view) : base(view)
        {
            playerProfileImageView = view.FindViewById<BindableImageView>(Resource.Id.playerProfileImageView);
            hoursOfSleepImageView = view.FindViewById<ImageView>(Resource.Id.hoursOfSleepImageView);
            readinessImageView = view.FindViewById<ImageView>(Resource.Id.readinessImageView);
            painImageView = view.FindViewById<ImageView>(Resource.Id.painImageView);
            stressImageView = view.FindViewById<ImageView>(Resource.Id.stressImageView);
            moodImageView = view.FindViewById<ImageView>(Resource.Id.moodImageView);
            playerNameTextView = view.FindViewById<TextView>(Resource.Id.playerNameTextView);
            hoursSleptTextView = view.FindViewById<TextView>(Resource.Id.hoursSleptTextView);
            playerPositionTextView = view.FindViewById<TextView>(Resource.Id.playerPositionTextView);
            feedBackImagesLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.feedBackImagesLinearLayout);
            feedBackLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.feedBackLinearLayout);
        }

        public void SetHolder(Context context, PlayerWelBeingDailyRecord record, string photo)
        {
            // The circle transformation is assigned on every bind rather than once in the
            // constructor.
            playerProfileImageView.Transformation = new CircleTransformation();
            playerNameTextView.Text = record.PlayerName;
            if (!string.IsNullOrWhiteSpace(photo))
            {
                playerProfileImageView.ImageUrl = photo;
            }
            else
            {
                playerProfileImageView.Image = "ic_face";
                playerProfileImageView.ImageTint = Resource.Color.colorSecondaryText;
            }

            // Both times are needed. If either is missing, the line is hidden, and the Visible set
            // in the other branch restores it on a recycled row.
            if (record.WakeUpTime != null && record.BedTime != null)
            {
                // In the custom TimeSpan format the colon must be escaped, so "hh\\:mm" gives a
                // value such as "07:30".
                hoursSleptTextView.Text = context.Resources.GetString(Resource.String.slept_hours) + ": " + Difference(record.BedTime.Value, record.WakeUpTime.Value).ToString("hh\\:mm");
                hoursSleptTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                hoursSleptTextView.Visibility = ViewStates.Gone;
            }

            UpdateFeedBackImages(record);

            // The numeric Position is cast straight to the enum before the helpers map it to a
            // drawable, an initials string and a color.
            var position = (PlayerFieldPositionEnum)record.Position;
            playerPositionTextView.Background = ContextCompat.GetDrawable(context, PlayerPositionHelper.GetPositionDrawable(position));
            playerPositionTextView.Text = context.Resources.GetString(PlayerPositionHelper.GetPositionInitialsResourceId(position));
            // GetPositionColor returns a color string, which Color.ParseColor turns into an
            // Android color.
            playerPositionTextView.SetTextColor(Color.ParseColor(position.GetPositionColor()));
        }

        /// <summary>
        /// Each of the five scores is nullable. A missing one becomes 0 through GetValueOrDefault
        /// before GetFeedBackResource picks the icon.
        /// </summary>
        void UpdateFeedBackImages(PlayerWelBeingDailyRecord record)
        {

            hoursOfSleepImageView.SetImageResource(PlayerFeedBackUtils.GetFeedBackResource(record.SleepQuality.GetValueOrDefault()));
            readinessImageView.SetImageResource(PlayerFeedBackUtils.GetFeedBackResource(record.ReadinessToTrain.GetValueOrDefault()));
            painImageView.SetImageResource(PlayerFeedBackUtils.GetFeedBackResource(record.Soreness.GetValueOrDefault()));
            stressImageView.SetImageResource(PlayerFeedBackUtils.GetFeedBackResource(record.Stress.GetValueOrDefault()));
            moodImageView.SetImageResource(PlayerFeedBackUtils.GetFeedBackResource(record.Mood.GetValueOrDefault()));
        }

        /// <summary>
        /// Computes the time from one time of day to another, crossing midnight when needed. First
        /// the hour fields are compared, and 24 hours are added when the end hour is not greater.
        /// Then the end minutes are added and the start minutes taken away. Trace: from 22:50 to
        /// 06:10, 22 &lt; 6 is false, so hours = 24 - 22 + 6 = 8. That builds 8:10, and subtracting
        /// 50 minutes gives 7:20.
        /// </summary>
        TimeSpan Difference(TimeSpan from, TimeSpan to)
        {
            int hours;
            if (from.Hours < to.Hours)
                hours = to.Hours - from.Hours;
            else
                hours = 24 - from.Hours + to.Hours;
            // Seconds are dropped here: only the hour count and the end minutes go into the new
            // TimeSpan.
            TimeSpan timeSpan = new TimeSpan(hours, to.Minutes, 0);
            // Adding negative minutes can borrow an hour. For example, 8:10 minus 50 minutes gives
            // 7:20.
            timeSpan = timeSpan.Add(new TimeSpan(0, -from.Minutes, 0));
            return timeSpan;
        }

    }
}
