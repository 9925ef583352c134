/*
 * Fills one upcoming-match card from a NextGame: competition name, kick-off date and time, home
 * and away names, and the two round logos. The card's width comes from the screen width less fixed
 * margins. Only the first and last cards get outer margins, which line the card strip up with the
 * screen's field margins. Each team name is split into a club line and a team line at the first "
 * - ". Logos are resolved from their tokens through ICoachDataService.
 */
using System;
using Android.Content;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Widget;
using BELDEREN.Common.Droid.Widgets;
using FFImageLoading.Transformations;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Core.Services.Interfaces;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class NextGameViewHolder : BaseViewHolder
    {
        private readonly ConstraintLayout mainView;
        private readonly TextView matchTypeTextView;
        private readonly TextView matchDateTextView;
        private readonly TextView homeClubNameTextView;
        private readonly TextView homeTeamNameTextView;
        private readonly TextView awayClubNameTextView;
        private readonly TextView awayTeamNameTextView;
        private readonly BindableImageView homeLogoImageView;
        private readonly BindableImageView awayLogoImageView;

        public NextGameViewHolder(View itemView) : base(itemView)
        {
            mainView = itemView.FindViewById<ConstraintLayout>(Resource.Id.mainView);
            matchTypeTextView = itemView.FindViewById<TextView>(Resource.Id.matchTypeTextView);
            matchDateTextView = itemView.FindViewById<TextView>(Resource.Id.matchDateTextView);
            homeClubNameTextView = itemView.FindViewById<TextView>(Resource.Id.homeClubNameTextView);
            homeTeamNameTextView = itemView.FindViewById<TextView>(Resource.Id.homeTeamNameTextView);
            awayClubNameTextView = itemView.FindViewById<TextView>(Resource.Id.awayClubNameTextView);
            awayTeamNameTextView = itemView.FindViewById<TextView>(Resource.Id.awayTeamNameTextView);
            homeLogoImageView = itemView.FindViewById<BindableImageView>(Resource.Id.homeLogoImageView);
            homeLogoImageView.Transformation = new CircleTransformation();
            awayLogoImageView = itemView.FindViewById<BindableImageView>(Resource.Id.awayLogoImageView);
            awayLogoImageView.Transformation = new CircleTransformation();
        }

        /// <summary>
        /// The screen width in pixels less two field margins and two item margins. For example,
        /// 1080 px with a 48 px field margin and a 16 px item margin gives 1080 - 96 - 32 = 952.
        /// </summary>
        private int ViewHolderWidth => ItemView.Resources.DisplayMetrics.WidthPixels
            - (2 * ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldsHorizontalMarginSizeInPx))
            - (2 * ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.nextGameItemWithItemMarginSizeInPx));

        public void Update(NextGame nextGame, bool isFirstItem, bool isLastItem)
        {
            // New layout params are built on each bind, so a recycled card loses margins it had at
            // another position. Only the first item gets a start margin and only the last gets an
            // end margin; a single-item list gets both. The height is copied from ItemView's
            // current params.
            ConstraintLayout.LayoutParams layoutParams = new ConstraintLayout.LayoutParams(
                new ViewGroup.MarginLayoutParams(ViewHolderWidth, ItemView.LayoutParameters.Height))
            {
                MarginStart = isFirstItem
                    ? ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldsHorizontalMarginSizeInPx)
                    : 0,
                MarginEnd = isLastItem
                    ? ItemView.Resources.GetDimensionPixelSize(Resource.Dimension.fieldsHorizontalMarginSizeInPx)
                    : 0,
            };
            mainView.LayoutParameters = layoutParams;

            matchTypeTextView.Text = nextGame.CompetitionName;
            // Day-month-year, then the time on a 24-hour clock.
            matchDateTextView.Text = nextGame.Date.ToString("dd-MM-yyyy HH:mm");

            // A count of 2 splits only at the first " - ". "Club - Team B - U19" gives "Club" and
            // "Team B - U19". A name without the separator fills the club line and leaves the team
            // line empty.
            string[] homeNameSplit = nextGame.HomeTeamName.Split(" - ", 2);
            homeClubNameTextView.Text = homeNameSplit[0];
            homeTeamNameTextView.Text = homeNameSplit.Length > 1 ? homeNameSplit[1] : string.Empty;

            string[] awayNameSplit = nextGame.AwayTeamName.Split(" - ", 2);
            awayClubNameTextView.Text = awayNameSplit[0];
            awayTeamNameTextView.Text = awayNameSplit.Length > 1 ? awayNameSplit[1] : string.Empty;

            // The trailing ! only silences nullable warnings. It does not check for null at
            // runtime.
            ICoachDataService dataService = SimpleIoc.Default.GetInstance<ICoachDataService>()!;
            // With no symbol token the logo is cleared, so a recycled card keeps no other club's
            // logo.
            if (nextGame.HomeTeamSymbol != null && !string.IsNullOrWhiteSpace(nextGame.HomeTeamSymbol.Token))
            {
                homeLogoImageView.ImageUrl = dataService.GetFileFromToken(nextGame.HomeTeamSymbol.Token);
            }
            else
            {
                homeLogoImageView.ImageUrl = null;
            }

            if (nextGame.AwayTeamSymbol != null && !string.IsNullOrWhiteSpace(nextGame.AwayTeamSymbol.Token))
            {
                awayLogoImageView.ImageUrl = dataService.GetFileFromToken(nextGame.AwayTeamSymbol.Token);
            }
            else
            {
                awayLogoImageView.ImageUrl = null;
            }
        }
    }
}
