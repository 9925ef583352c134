/*
 * Holds game statistics as nullable counts, so a figure that was not provided stays null instead
 * of reading as zero.
 */
namespace TelvaLin.PlayerApp.Data.Domain
{
    public class GamesStatistics
    {
        public int? Goals { get; set; }
        public int? Assists { get; set; }
        public int? Passes { get; set; }
        public int? DuelsWon { get; set; }
        public int? Fouls { get; set; }
        public int? FoulsSuffered { get; set; }
        public int? YellowCard { get; set; }
        public int? RedCard { get; set; }
        public int? MinutesPlayed { get; set; }
        public int? ShotsOnTarget { get; set; }
        public int? Touches { get; set; }
        public int? BallLosses { get; set; }
    }
}
