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
        Reactivation = 6,
        Preparation = 7,
        Field = 8,
        Cooldown = 9,
        Report = 10

    }
}
