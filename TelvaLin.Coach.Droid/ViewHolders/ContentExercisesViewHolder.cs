/*
 * Fills one card-based row describing a training phase of a unit. The row holds an optional scheme
 * image plus text and data cards for objectives, activity, time, form number, space, repetitions,
 * series, their pauses and intensity. The constructor looks up every view once and gives the image
 * rounded corners. Update then writes each card, and the two helpers turn blank source values into
 * a dash so no card is left empty.
 */
using System;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.Services;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Data.Enums;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Droid.ImageTransformations;
using BELDEREN.Common.Droid.Services;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class ContentExercisesViewHolder : RecyclerView.ViewHolder
    {
        private readonly BindableImageView exerciseSchemeImageView;
        private readonly SimpleContentCardView objectiveCardView;
        private readonly SimpleContentCardView playerActivityCardView;
        private readonly DataCardView executionTimeCardView;
        private readonly DataCardView numberCardView;
        private readonly DataCardView spaceCardView;
        private readonly DataCardView repetitionCardView;
        private readonly DataCardView repetitionBreaksCardView;
        private readonly DataCardView seriesCardView;
        private readonly DataCardView seriesBreaksCardView;
        private readonly DataCardView intensityRCardView;

        public ContentExercisesViewHolder(View itemView) : base(itemView)
        {
            exerciseSchemeImageView = itemView.FindViewById<BindableImageView>(Resource.Id.exerciseSchemeImageView);
            // The corner radius resource is read in pixels and converted with ConvertPxToDp before
            // being handed to the transformation.
            exerciseSchemeImageView.Transformation = new RoundedCornersTransformation(DimensionUtils.ConvertPxToDp(ItemView.Context, ItemView.Context.Resources.GetDimension(Resource.Dimension.corner_radius_single)));
            objectiveCardView = itemView.FindViewById<SimpleContentCardView>(Resource.Id.objectiveCardView);
            playerActivityCardView = itemView.FindViewById<SimpleContentCardView>(Resource.Id.playerActivityCardView);
            executionTimeCardView = itemView.FindViewById<DataCardView>(Resource.Id.executionTimeCardView);
            numberCardView = itemView.FindViewById<DataCardView>(Resource.Id.numberCardView);
            spaceCardView = itemView.FindViewById<DataCardView>(Resource.Id.spaceCardView);
            repetitionCardView = itemView.FindViewById<DataCardView>(Resource.Id.repetitionCardView);
            repetitionBreaksCardView = itemView.FindViewById<DataCardView>(Resource.Id.repetitionBreaksCardView);
            seriesCardView = itemView.FindViewById<DataCardView>(Resource.Id.seriesCardView);
            seriesBreaksCardView = itemView.FindViewById<DataCardView>(Resource.Id.seriesBreaksCardView);
            intensityRCardView = itemView.FindViewById<DataCardView>(Resource.Id.intensityRCardView);
        }

        #region Public methods

        public void Update(TrainingUnitTrainingPhaseType unitPhaseType)
        {
            // The scheme is stored as a token that the coach data service resolves to a URL. The
            // image is set only when both the token and the resolved URL are non-blank; otherwise
            // the image view keeps whatever URL it already had.
            if (!string.IsNullOrWhiteSpace(unitPhaseType.PrincipalTacticScheme))
            {
                var coachService = SimpleIoc.Default.GetInstance<ICoachDataService>();
                var schemeUrl = coachService.GetTrainingSchemeFromToken(unitPhaseType.PrincipalTacticScheme);
                if (!string.IsNullOrWhiteSpace(schemeUrl))
                {
                    exerciseSchemeImageView.ImageUrl = schemeUrl;
                }
            }

            objectiveCardView.Value = GetObjectives(unitPhaseType);
            playerActivityCardView.Value = ParseString(unitPhaseType.Activity);
            // Minutes get a trailing apostrophe, so a Time of 15 shows 15'. A missing time shows a
            // dash.
            executionTimeCardView.Value = unitPhaseType.Time.HasValue ? unitPhaseType.Time.Value.ToString() + "'" : "-";
            numberCardView.Value = ParseString(unitPhaseType.FormNumber);
            spaceCardView.Value = ParseString(unitPhaseType.Space);
            repetitionCardView.Value = ParseString(unitPhaseType.Repetitions);
            repetitionBreaksCardView.Value = ParseString(unitPhaseType.PeriodRepetitionPause);
            seriesCardView.Value = ParseString(unitPhaseType.Series);
            seriesBreaksCardView.Value = ParseString(unitPhaseType.SeriesPause);
            intensityRCardView.Value = ParseString(unitPhaseType.Intensity);
        }

        /// <summary>
        /// Turns the comma-separated phases display into a dashed list with one entry per line. For
        /// example, 'Attack, Defence' becomes '- Attack' and '- Defence' joined by a newline, with
        /// no newline after the last; a blank display gives a dash.
        /// </summary>
        private string GetObjectives(TrainingUnitTrainingPhaseType unitPhaseType)
        {
            if (string.IsNullOrWhiteSpace(unitPhaseType.TrainingPhasesDisplay))
            {
                return "-";
            }

            // Splits only on a comma followed by one space, so 'A,B' stays a single objective.
            var objectives = unitPhaseType.TrainingPhasesDisplay.Split(", ");
            var sb = new StringBuilder();
            for (var i = 0; i < objectives.Length; i++)
            {
                var objective = objectives[i];
                sb.Append("- ").Append(objective);
                // The newline goes only between entries, so a single objective yields '-
                // Objective' with nothing after it.
                if (i < objectives.Length - 1)
                {
                    sb.Append('\n');
                }
            }

            var result = sb.ToString();
            sb.Clear();
            return result;
        }

        /// <summary>
        /// Null, empty or whitespace-only values become a dash. Anything else is returned
        /// unchanged, including any surrounding spaces.
        /// </summary>
        private string ParseString(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }
            return "-";
        }

        #endregion
    }
}
