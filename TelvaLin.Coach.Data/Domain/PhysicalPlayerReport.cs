/*
 * One report row for a player in a season, keyed by Id: creation date, a level code, and attacking
 * and defensive scores as ints.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class PhysicalPlayerReport
    {
        public Guid Id { get; set; }
        public DateTime CreationDate { get; set; }
        public int PlayerLevelType { get; set; }
        public int AttackingPerformance { get; set; }
        public int DefensivePerformance { get; set; }
        public Guid SeasonId { get; set; }
        public Guid PlayerId { get; set; }
    }
}
