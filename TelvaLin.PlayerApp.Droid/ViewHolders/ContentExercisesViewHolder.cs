/*
 * Shows one training-phase exercise in a recycler row: a rounded-corner scheme image plus
 * activity, execution time, number and space cards. The constructor finds the widgets and sets the
 * image's corner transformation once. Update runs on every bind and overwrites every widget, so
 * nothing from an earlier phase survives reuse. It resolves the image URL through the player data
 * service taken from the SimpleIoc container.
 */
using Android.Views;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Droid.ImageTransformations;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using GalaSoft.MvvmLight.Ioc;
using AndroidX.RecyclerView.Widget;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class ContentExercisesViewHolder : RecyclerView.ViewHolder
    {
        #region Widgets

        readonly BindableImageView exerciseSchemeImageView;
        readonly SimpleContentCardView playerActivityCardView;
        readonly DataCardView executionTimeCardView;
        readonly DataCardView numberCardView;
        readonly DataCardView spaceCardView;

        #endregion

        public ContentExercisesViewHolder(View itemView) : base(itemView)
        {
            exerciseSchemeImageView = itemView.FindViewById<BindableImageView>(Resource.Id.exerciseScheme);
            // The radius dimension resource is passed through ConvertPxToDp before it reaches the
            // transformation, so the transformation gets the converted value rather than the raw
            // dimension.
            exerciseSchemeImageView.Transformation = new RoundedCornersTransformation(DimensionUtils.ConvertPxToDp(ItemView.Context, ItemView.Context.Resources.GetDimension(Resource.Dimension.training_corner_radius)));
            playerActivityCardView = itemView.FindViewById<SimpleContentCardView>(Resource.Id.activityCard);
            executionTimeCardView = itemView.FindViewById<DataCardView>(Resource.Id.executionTimeCard);
            numberCardView = itemView.FindViewById<DataCardView>(Resource.Id.playerNumberCard);
            spaceCardView = itemView.FindViewById<DataCardView>(Resource.Id.practiceSpaceCard);
        }

        public void Update(TrainingUnitTrainingPhaseType unitPhaseType)
        {
            // The scheme image is loaded only when both the token and the URL resolved from it are
            // non-blank. Otherwise the image is cleared, so a reused holder keeps no earlier image.
            if (!string.IsNullOrWhiteSpace(unitPhaseType.PrincipalTacticScheme))
            {
                // The service is fetched from the container on every bind, so it has to be
                // registered before the first row is shown.
                var url = SimpleIoc.Default.GetInstance<IPlayerDataService>().GetTrainingSchemeFromToken(unitPhaseType.PrincipalTacticScheme);
                
                exerciseSchemeImageView.ImageUrl = url;
            }
            else
            {
                exerciseSchemeImageView.ImageUrl = null;
            }

            // Blank text fields show the same dash placeholder through ParseString.
            playerActivityCardView.Value = ParseString(unitPhaseType.Activity);
            // A time of 15 shows as 15' and a missing time shows the same dash that ParseString
            // uses.
            executionTimeCardView.Value = unitPhaseType.Time.HasValue ? unitPhaseType.Time.Value.ToString() + "'" : "-";
            numberCardView.Value = ParseString(unitPhaseType.FormNumber);
            spaceCardView.Value = ParseString(unitPhaseType.Space);
        }

        /// <summary>
        /// Returns the value unchanged when it has any non-whitespace character, and a dash
        /// otherwise, so null, empty and blank input all look alike.
        /// </summary>
        private string ParseString(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            return "-";
        }
    }
}
