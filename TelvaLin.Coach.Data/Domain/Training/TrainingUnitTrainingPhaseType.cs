/*
 * Data holder for one phase of a training unit, linked back to the unit by TrainingUnityId. It
 * carries free-text drill fields, plus photos, schemes and videos of the shared Photo and Video
 * types.
 */
using BELDEREN.Common.Core.Data.Domain;
using System;
using System.Collections.Generic;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class TrainingUnitTrainingPhaseType
    {
        public Guid Id { get; set; }
        public Guid TrainingUnityId { get; set; }
        /// <summary>
        /// This and the later type codes are plain ints rather than enum types, so any number is
        /// accepted and callers must cast.
        /// </summary>
        public int TrainingPhaseType { get; set; }
        public string FormNumber { get; set; }
        public int? Time { get; set; }
        public int? LocalType { get; set; }
        public string Space { get; set; }
        public string Repetitions { get; set; }
        public string Intensity { get; set; }
        public string Constraints { get; set; }
        public string Activity { get; set; }
        public Guid SeasonId { get; set; }
        /// <summary>
        /// The list and its display string are set separately; nothing here keeps them in step.
        /// </summary>
        public List<int> TrainingPhases { get; set; }
        public string TrainingPhasesDisplay { get; set; }
        public string Series { get; set; }
        public string PeriodRepetitionPause { get; set; }
        public string SeriesPause { get; set; }
        public Photo PrincipalTacticPhotoFile { get; set; }
        public Photo SecondaryTacticPhotoFile { get; set; }
        public int? SchemeType { get; set; }
        public string PrincipalTacticScheme { get; set; }
        public string SecondaryTacticScheme { get; set; }
        public Video PrincipalTacticVideo { get; set; }
        public Video SecondaryTacticVideo { get; set; }
    }
}
