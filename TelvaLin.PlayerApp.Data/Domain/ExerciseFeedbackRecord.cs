/*
 * Records feedback for one exercise on one date. The constructor turns a zero difficulty or
 * duration into null and leaves ExerciseId to be set afterwards.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class ExerciseFeedbackRecord
    {
        /// <summary>
        /// The exercise the feedback is for.
        /// </summary>
        public Guid ExerciseId { get; set; }

        public DateTime Date { get; set; }

        public bool IsTrainingDone { get; set; }

        public int? DifficultyLevelId { get; set; }

        public int? Duration { get; set; }

        public ExerciseFeedbackRecord(DateTime date, bool isTrainingDone, int? difficultyLevelId, int? duration)
        {
            Date = date;
            IsTrainingDone = isTrainingDone;
            DifficultyLevelId = NullIfZero(difficultyLevelId);
            Duration = NullIfZero(duration);
        }

        /// <summary>
        /// Zero maps to null and anything else passes through: 0 gives null, 45 gives 45, and null
        /// stays null.
        /// </summary>
        private int? NullIfZero(int? value)
        {
            return value == 0 ? null : value;
        }
    }
}
