/*
 * One player's entry in a team's daily wellbeing record, linked by TeamWelfareDailyRecordId. The
 * sleep times and every score are nullable, so an unanswered item stays null instead of 0. isFirst
 * and isLast are stored flags, not computed from Position.
 */
using System;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.Coach.Data.Domain
{
    public class PlayerWelBeingDailyRecord
    {
        public Guid Id { get; set; }
        public Guid PlayerId { get; set; }
        public string PlayerName { get; set; }
        public Guid TeamWelfareDailyRecordId { get; set; }
        public TimeSpan? BedTime { get; set; }
        public TimeSpan? WakeUpTime { get; set; }
        public int? ReadinessToTrain { get; set; }
        public int? SleepQuality { get; set; }
        public int? Soreness { get; set; }
        public int? Stress { get; set; }

        public int? Mood { get; set; }
        public int? UrineColorLevel { get; set; }
        public int Position { get; set; }
        public Photo Photo { get; set; }
        public bool isFirst { get; set; }
        public bool isLast { get; set; }
    }
}
