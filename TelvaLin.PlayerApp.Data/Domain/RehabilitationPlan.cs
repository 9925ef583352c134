/*
 * Describes a rehabilitation plan with its key dates, type and exercises, each of which may carry
 * a photo. The dates are nullable, so unset milestones stay null. HasPhoto is stored apart from
 * Photo rather than derived from it.
 */
using System;
using System.Collections.ObjectModel;
using TelvaLin.PlayerApp.Data.Enums;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class RehabilitationPlan
    {
        public string TotalVolume;

        public string Injury;

        public DateTime? TrainingInitialDate;

        public DateTime? TeamReIntegrationDate;

        public DateTime? TrainingPlanInitialDate;

        public DateTime? TrainingPlanFinalDate;

        public RehabilitationEnum Type;

        /// <summary>
        /// ObservableCollection raises change notifications when exercises are added or removed.
        /// </summary>
        public ObservableCollection<RehabilitationExercise> Exercises;
    }

    public class RehabilitationExercise
    {
        public Guid Id;

        public string Description;

        public string SuccessCriteria;

        public ExercisePhoto Photo;

        public bool HasPhoto;

        public string Series;

        public string Repetitions;

        public class ExercisePhoto
        {
            public Guid Id;

            public string Name;

            public string Path;

            public string Description;

            public int TypeId;

            public string Token;
        }
    }
}
