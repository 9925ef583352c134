/*
 * Binds one rehabilitation exercise card: a rounded exercise photo, the description, success
 * criteria, series and repetitions, plus a submit button that reports the exercise's Id to the
 * caller. The exercise and the callback are kept in fields so the click handler can read them
 * later.
 */
using System;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.ImageTransformations;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class RehabilitationPlanDetailExerciseViewHolder : BaseViewHolder
    {
        //Constructor references
        private readonly BindableImageView image;
        private readonly DataCardView seriesLabel;
        private readonly DataCardView repetitionsLabel;
        private readonly SimpleContentCardView descriptionLabel;
        private readonly SimpleContentCardView acceptanceCriteriaLabel;
        private readonly Button submitButton;

        //Local variables
        private RehabilitationExercise exercise;
        /// <summary>
        /// Receives exercise.Id when the submit button is tapped.
        /// </summary>
        private Action<Guid> submitAction;

        public RehabilitationPlanDetailExerciseViewHolder(View itemView) : base(itemView)
        {
            this.image = itemView.FindViewById<BindableImageView>(Resource.Id.exercice_image);
            this.seriesLabel = itemView.FindViewById<DataCardView>(Resource.Id.series_label);
            this.repetitionsLabel = itemView.FindViewById<DataCardView>(Resource.Id.repetitions_label);
            this.descriptionLabel = itemView.FindViewById<SimpleContentCardView>(Resource.Id.description_label);
            this.acceptanceCriteriaLabel = itemView.FindViewById<SimpleContentCardView>(Resource.Id.acceptance_criteria_label);
            this.submitButton = itemView.FindViewById<Button>(Resource.Id.submit_button);
        }
        public void Update(RehabilitationExercise exercise, Action<Guid> submitAction)
        {
            // Stored before the null check. With a null exercise the holder keeps its old views
            // and callback, but OnClickEvent then does nothing.
            this.exercise = exercise;
            if (exercise == null)
                return;
            this.submitAction = submitAction;
            // GetDimension returns pixels. DimensionUtils turns the value into dp before it goes
            // to the rounded-corner transformation.
            image.Transformation = new RoundedCornersTransformation(DimensionUtils.ConvertPxToDp(ItemView.Context, ItemView.Context.Resources.GetDimension(Resource.Dimension.cornerRadiusLarge)));
            // With no photo token the image is cleared, so a recycled row keeps no previous
            // exercise's image.
            if (exercise.Photo != null && !string.IsNullOrWhiteSpace(exercise.Photo.Token))
            {
                // The photo token is resolved into the image URL through the IDataService, which
                // is taken from the SimpleIoc container on each bind.
                image.ImageUrl = SimpleIoc.Default.GetInstance<IDataService>().GetFileFromToken(exercise.Photo.Token);
            }
            else
            {
                image.ImageUrl = null;
            }
            this.descriptionLabel.Value = exercise.Description;
            this.acceptanceCriteriaLabel.Value = exercise.SuccessCriteria;
            this.seriesLabel.Value = exercise.Series;
            this.repetitionsLabel.Value = exercise.Repetitions;
            // Click wiring goes through BaseViewHolder.SetClick. OnClickEvent reads the fields set
            // above when the button is tapped.
            SetClick(submitButton, OnClickEvent);
        }

        private void OnClickEvent(object sender, EventArgs e)
        {
            // Guards against a tap on a row whose last bind passed a null exercise.
            if (exercise == null)
                return;
            submitAction?.Invoke(exercise.Id);
        }



    }
}
