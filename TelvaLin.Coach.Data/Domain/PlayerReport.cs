/*
 * One dated player report with a level string and offensive and defensive integer scores.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class PlayerReport
    {
        public DateTime Date { get; set; }
        public string Level { get; set; }
        public int OffensivePerformance { get; set; }
        public int DefensivePerformance { get; set; }
    }
}
