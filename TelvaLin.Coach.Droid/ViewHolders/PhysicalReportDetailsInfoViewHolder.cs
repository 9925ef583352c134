/*
 * Fills a set of detail cards for one internal report: player name with photo, position, birth
 * date, weight, height and observations. Update returns without touching the cards when the report
 * is null. Each card falls back to "-" when its value is missing, either through DefaultString or
 * through the local checks for weight and height. The photo token is resolved through the
 * IDataService taken from the SimpleIoc container.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Widgets;
using System;
using System.Globalization;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class PhysicalReportDetailsInfoViewHolder : RecyclerView.ViewHolder
    {
        readonly DataCardView playerNameCard;
        readonly DataCardView positionCard;
        readonly DataCardView dateOfBirthCard;
        readonly DataCardView weightCard;
        readonly DataCardView heightCard;
        readonly DataCardView observationsCard;

        public PhysicalReportDetailsInfoViewHolder(View itemView) : base(itemView)
        {
            playerNameCard = itemView.FindViewById<DataCardView>(Resource.Id.playerNameCard);
            positionCard = itemView.FindViewById<DataCardView>(Resource.Id.positionCard);
            dateOfBirthCard = itemView.FindViewById<DataCardView>(Resource.Id.dateOfBirthCard);
            weightCard = itemView.FindViewById<DataCardView>(Resource.Id.weightCard);
            heightCard = itemView.FindViewById<DataCardView>(Resource.Id.heightCard);
            observationsCard = itemView.FindViewById<DataCardView>(Resource.Id.observationsCard);

        }

        public void Update(InternalReport internalReport)
        {
            if (internalReport == null)
                return;

            var context = ItemView.Context;
            playerNameCard.Value = internalReport.PlayerSummary.FullName;
            if (internalReport.PlayerSummary?.Photo != null)
            {
                // The whole Photo value is passed as the token, unsplit. This branch runs only
                // when Photo is non-null, even if it is empty.
                playerNameCard.ImageUrl = SimpleIoc.Default.GetInstance<IDataService>().GetFileFromToken(internalReport.PlayerSummary.Photo);
            }
            else
            {
                playerNameCard.Image = "ic_face";
                playerNameCard.ImageTint = Resource.Color.colorSecondaryText;

            }

            positionCard.Value = DefaultString(internalReport.PlayerSummary.GamePositionDisplay);

            // The birth date is formatted as day-month-year with dashes under the invariant
            // culture, so the layout does not change with the device locale.
            dateOfBirthCard.Value = DefaultString(internalReport.PlayerSummary.BirthDate.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture));

            // "N0" rounds to a whole number and adds the current culture's group separators; for
            // example, 72.6 becomes "73". The result goes into the weight_unit format string, and
            // a missing weight shows "-".
            var weight = internalReport.PlayerSummary.Weight != null ? internalReport.PlayerSummary.Weight.GetValueOrDefault().ToString("N0") : null;
            if (!string.IsNullOrWhiteSpace(weight))
            {
                weightCard.Value = string.Format(context.GetString(Resource.String.weight_unit), weight);
            }
            else
            {
                weightCard.Value = "-";
            }

            // Height uses plain ToString with no rounding or separators before it goes into the
            // height_unit format string.
            var height = internalReport.PlayerSummary.Height != null ? internalReport.PlayerSummary.Height.GetValueOrDefault().ToString() : null;
            if (!string.IsNullOrWhiteSpace(height))
            {
                heightCard.Value = string.Format(context.GetString(Resource.String.height_unit), height);
            }
            else
            {
                heightCard.Value = "-";
            }

            observationsCard.Value = DefaultString(internalReport.Observations);

        }

        /// <summary>
        /// Uses IsNullOrEmpty, so null or "" becomes "-". A whitespace-only string such as "  " is
        /// returned as it is, unlike the whitespace checks used for weight and height.
        /// </summary>
        public string DefaultString(string value)
        {
            if (!string.IsNullOrEmpty(value))
                return value;

            return "-";
        }


    }
}
