/*
 * Binds one player row in a physical-report list: name, team, a round photo or tinted placeholder,
 * and a summary of the player's reports. NumberOfReports chooses between two layouts. With at
 * least one report, the row shows the last report date, the report total and a chevron, and it
 * takes the caller's click handler. With none, it shows the "no report" text, hides the total and
 * chevron, and clears the click.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using System;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class PhysicalPlayerReportViewHolder : BaseViewHolder
    {
        readonly TextView nameTextView;
        readonly TextView teamTextView;
        readonly TextView dateValueTextView;
        readonly TextView totalReportValueTextView;
        readonly ConstraintLayout mainView;
        readonly BindableImageView photoPlayerImageView;
        readonly ImageView chevronImageView;

        public PhysicalPlayerReportViewHolder(View view) : base(view)
        {
            mainView = view.FindViewById<ConstraintLayout>(Resource.Id.mainView);
            photoPlayerImageView = view.FindViewById<BindableImageView>(Resource.Id.playerPhotoImageView);
            nameTextView = view.FindViewById<TextView>(Resource.Id.nameTextView);
            teamTextView = view.FindViewById<TextView>(Resource.Id.teamTextView);
            dateValueTextView = view.FindViewById<TextView>(Resource.Id.dateValueTextView);
            totalReportValueTextView = view.FindViewById<TextView>(Resource.Id.totalReportValueTextView);
            chevronImageView = view.FindViewById<ImageView>(Resource.Id.chevronImageView);
            // Set once at construction, so each photo loaded by SetHolder is cropped round.
            photoPlayerImageView.Transformation = new CircleTransformation();

        }

        /// <summary>
        /// photoUrl arrives ready to load. A null, empty or whitespace value falls back to the
        /// ic_face icon with the secondary text tint.
        /// </summary>
        public void SetHolder(PhysicalPlayer player, string photoUrl, EventHandler onPlayerClicked)
        {
            nameTextView.Text = player.FullName;
            teamTextView.Text = player.TeamName;

            if (!string.IsNullOrWhiteSpace(photoUrl))
            {
                photoPlayerImageView.ImageUrl = photoUrl;
            }
            else
            {
                photoPlayerImageView.Image = "ic_face";
                photoPlayerImageView.ImageTint = Resource.Color.colorSecondaryText;

            }

            var context = dateValueTextView.Context;
            if (player.NumberOfReports > 0)
            {
                // Visibility is set back to Visible because the no-report branch sets it to Gone,
                // and this holder may be reused for another player.
                totalReportValueTextView.Visibility = ViewStates.Visible;
                // With a positive report count, LastInternalReportDate is read through .Value
                // without a null check. ToShortDateString follows the device's current culture.
                dateValueTextView.Text = string.Format(context.GetString(Resource.String.physical_player_report_last_report_date), player.LastInternalReportDate.Value.ToShortDateString());
                totalReportValueTextView.Text = string.Format(context.GetString(Resource.String.physical_player_report_reports_made), player.NumberOfReports);
                // Only a player with reports gets a click handler; the other branch removes the one
                // a recycled row may still hold.
                SetClick(mainView, onPlayerClicked);
                chevronImageView.Visibility = ViewStates.Visible;

            }
            else
            {
                // Both the total and the chevron are hidden, so a row with no reports shows only
                // the date line with the "no report" text.
                dateValueTextView.Text = context.GetString(Resource.String.physical_player_report_no_last_report_date);
                totalReportValueTextView.Visibility = ViewStates.Gone;
                chevronImageView.Visibility = ViewStates.Gone;
                SetClick(mainView, null);
            }
        }
    }
}
