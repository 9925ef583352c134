/*
 * Lists seven phase values; the last five names are aliases that share the numbers of earlier
 * members.
 */
using System.ComponentModel;

namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum TrainingPhaseType
    {
        [Description("Initial")]
        Initial = 1,
        [Description("Principal")]
        Principal = 2,
        [Description("Final")]
        Final = 3,
        [Description("GoalkeeperCoaching")]
        GoalkeeperCoaching = 4,
        [Description("MotorSkillsDevelopment")]
        MotorSkillsDevelopment = 5,
        /// <summary>
        /// Only the first five members carry a Description attribute, so a lookup finds none for
        /// Complementary or DeterminedCondition; for shared numbers, ToString may return either
        /// name.
        /// </summary>
        Complementary = 6,
        DeterminedCondition = 7,
        InitialGames = Initial,
        Workout = Principal,
        FinalGame = Final,
        PartialGame = Complementary,
        AdaptedGame = DeterminedCondition
    }
}
