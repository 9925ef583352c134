/*
 * One team's wellbeing record for a date, holding each player's entry in Players, which is null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace TelvaLin.Coach.Data.Domain
{
    public class TeamWelBeingDailyRecord
    {
        public Guid Id { get; set; }
        public Guid TeamId { get; set; }
        public string TeamName { get; set; }
        public DateTime Date { get; set; }
        public IList<PlayerWelBeingDailyRecord> Players { get; set; }
    }
}
