/*
 * Carries one training unit for a player and team on a date, with its times, two intensity values
 * and free-text notes. Its phases arrive as a list of TrainingUnitTrainingPhaseType entries, each
 * of which also carries a TrainingUnityId and a SeasonId of its own.
 */
using TelvaLin.PlayerApp.Data.Enums;
using System;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class TrainingUnit
    {
        public System.Guid Id { get; set; }
        public int TotalTime { get; set; }
        public int EffectiveTime { get; set; }
        public int SpecialisedTrainingTime { get; set; }
        public int IntensityP { get; set; }
        public int IntensityR { get; set; }
        public string TrainingStuff { get; set; }
        public string Observations { get; set; }
        public Guid SeasonId { get; set; }
        public Guid PlayerId { get; set; }
        public DateTime Date { get; set; }
        public int TrainingUnityNumber { get; set; }
        public List<string> LocalTypes { get; set; }
        public List<TrainingUnitTrainingPhaseType> TrainingPhaseTypes { get; set; }
        public Guid TeamId { get; set; }
        public string TeamName { get; set; }
        public string Local { get; set; }
        public string CoachName { get; set; }
    }
}
