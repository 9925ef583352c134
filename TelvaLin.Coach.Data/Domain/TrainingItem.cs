/*
 * Summary row for a training: team, coach, season, date, weekday, location, unit number and total
 * time. Id, TeamId, CoachId and SeasonId are fields, so reflection that looks only at properties
 * misses them.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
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
