/*
 * Describes one upcoming match: both teams' ids, names and Photo symbols, plus the competition
 * name and date, as plain properties without change notification.
 */
using System;
using BELDEREN.Common.Core.Data.Domain;

namespace TelvaLin.Coach.Data.Domain
{
    public class NextGame
    {
        public Guid HomeTeamId { get; set; }
        public string HomeTeamName { get; set; }
        public Photo HomeTeamSymbol { get; set; }
        public Guid AwayTeamId { get; set; }
        public string AwayTeamName { get; set; }
        public Photo AwayTeamSymbol { get; set; }
        public string CompetitionName { get; set; }
        public DateTime Date { get; set; }
    }
}
