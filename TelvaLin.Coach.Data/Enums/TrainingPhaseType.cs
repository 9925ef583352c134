/*
 * Phase kinds in which Reactivation, Field and Cooldown reuse the values 1, 2 and 3. Preparation
 * and Report take 6 and 7, after MotorSkillsDevelopment, and carry no Description.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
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
        Reactivation = Initial,
        Preparation = 6,
        Field = Principal,
        Cooldown = Final,
        Report = 7

    }
}
