/*
 * Fills one training-session card: edge margins for the first and last items, the session's date
 * and hour, an optional duration badge, and a navigation arrow with a click handler. The badge and
 * the arrow each switch on a field of the session. Both branches of each switch write their views
 * again, so recycled cards stay consistent.
 */
using System;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Widget;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class TrainingSessionViewHolder : BaseViewHolder
    {
        private readonly ConstraintLayout mainView;
        private readonly LinearLayout centerContentLinearLayout;
        private readonly TextView trainingDurationTextView;
        private readonly TextView teamNameTextView;
        private readonly TextView trainingTimeTextView;
        private readonly ImageView arrowImageView;

        public TrainingSessionViewHolder(View itemView) : base(itemView)
        {
            mainView = itemView.FindViewById<ConstraintLayout>(Resource.Id.mainView);
            centerContentLinearLayout = itemView.FindViewById<LinearLayout>(Resource.Id.centerContentLinearLayout);
            trainingDurationTextView = itemView.FindViewById<TextView>(Resource.Id.trainingDurationTextView);
            teamNameTextView = itemView.FindViewById<TextView>(Resource.Id.teamNameTextView);
            trainingTimeTextView = itemView.FindViewById<TextView>(Resource.Id.trainingTimeTextView);
            arrowImageView = itemView.FindViewById<ImageView>(Resource.Id.arrowImageView);
        }

        public void Update(
            TrainingSession trainingSession,
            EventHandler goToTrainingSessionEvent,
            bool isFirstItem,
            bool isLastItem)
        {
            // Width and height are copied from ItemView's own params, unlike NextGameViewHolder's
            // computed width. Only the first item gets a start margin and only the last gets an
            // end margin.
            ConstraintLayout.LayoutParams layoutParams = new ConstraintLayout.LayoutParams(
                new ViewGroup.MarginLayoutParams(ItemView.LayoutParameters.Width, ItemView.LayoutParameters.Height))
            {
                MarginStart = isFirstItem
                    ? ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldsHorizontalMarginSizeInPx)
                    : 0,
                MarginEnd = isLastItem
                    ? ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldsHorizontalMarginSizeInPx)
                    : 0,
            };
            mainView.LayoutParameters = layoutParams;

            teamNameTextView.Text = trainingSession.TeamName;
            // The date is day-month-year. In the hour format, the backslash makes the colon a
            // literal separator between the two-digit parts.
            trainingTimeTextView.Text = trainingSession.Date.ToString("dd-MM-yyyy") + " " + trainingSession.Hour.ToString("hh\\:mm");
            // With no TotalTime, the badge is hidden and the centre block's start margin is set to
            // 0 so the block moves to the start. Otherwise the margin is restored and the minutes
            // are shown with an apostrophe; for example, 90 gives "90'". The params object is
            // changed in place, so both branches must set the margin.
            if (trainingSession.TotalTime == null)
            {
                trainingDurationTextView.Visibility = ViewStates.Gone;
                ((ConstraintLayout.LayoutParams)centerContentLinearLayout.LayoutParameters).MarginStart = 0;
            }
            else
            {
                trainingDurationTextView.Text = $"{trainingSession.TotalTime.Value}'";
                ((ConstraintLayout.LayoutParams)centerContentLinearLayout.LayoutParameters).MarginStart
                    = ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldNameStartMarginSizeInPx);
                trainingDurationTextView.Visibility = ViewStates.Visible;
            }

            // The arrow is shown and the click handler attached only when the session has a
            // training unit. Otherwise the arrow is hidden and SetClick is called with null, so
            // every bind sets the handler afresh.
            if (trainingSession.HasTrainingUnit)
            {
                arrowImageView.Visibility = ViewStates.Visible;
                SetClick(ItemView, goToTrainingSessionEvent);
            }
            else
            {
                arrowImageView.Visibility = ViewStates.Gone;
                SetClick(ItemView, null);
            }
        }
    }
}
