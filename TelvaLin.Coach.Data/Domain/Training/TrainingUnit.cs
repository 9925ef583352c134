/*
 * Describes one training unit for a team and season: time totals as ints, two intensity values,
 * notes, location and coach. It also holds child lists of local types, players and phase types.
 * The three lists have no initializer and are null until assigned, so callers must check them
 * before iterating or adding.
 */
using System;
using System.Collections.Generic;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class TrainingUnit
    {
        public Guid Id { get; set; }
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
        public List<TrainingUnitPlayer> TrainingUnityPlayers { get; set; }
        public List<TrainingUnitTrainingPhaseType> TrainingPhaseTypes { get; set; }
        public Guid TeamId { get; set; }
        public string TeamName { get; set; }
        public string Local { get; set; }
        public string CoachName { get; set; }
    }
}
