using System;

namespace TelvaLin.Coach.Data.Domain
{
    /// <summary>
    /// A scheduled training session for a team, optionally linked to a recorded training unit.
    /// </summary>
    public class TrainingSession
    {
        /// <summary>
        ///     Team Id associated with this Training Session
        /// </summary>
        public Guid TeamId { get; set; }

        /// <summary>
        ///     Team Name associated with this Training Session
        /// </summary>
        public string TeamName { get; set; }

        /// <summary>
        ///     Date of the Training Session
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        ///     Hour of the Training Session
        /// </summary>
        public TimeSpan Hour { get; set; }

        /// <summary>
        ///     Determine if the Training Session has TrainingUnit associated or not
        /// </summary>
        public bool HasTrainingUnit { get; set; }

        /// <summary>
        ///     TrainingUnit Id associated with this Training Session
        /// </summary>
        public Guid? TrainingUnitId { get; set; }

        /// <summary>
        ///     TrainingUnit Total time associated with this Training Session
        /// </summary>
        public int? TotalTime { get; set; }

    }
}
