/*
 * Holds one training's ids and details. The ids are public fields while the descriptive values are
 * properties, and CoachId is a string where the other ids are Guids.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class TrainingItem
    {
        public Guid Id;

        public Guid TeamId;

        public string CoachId;

        public Guid SeasonId;

        public string TeamName { get; set; }

        public DateTime Date { get; set; }

        public int WeekDay { get; set; }

        public string Local { get; set; }

        public int TrainingUnity { get; set; }

        public int TotalTime { get; set; }

        public string CoachName { get; set; }

        public string SeasonName { get; set; }
    }
}
