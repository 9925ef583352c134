/*
 * Absence codes 1 to 7, with Present last. No member is zero, so default(AusenceType) has no name,
 * and TrainingUnitPlayer maps a null code to Present.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum AusenceType
    {
        [Description("Injured")]
        Injured = 1,

        [Description("OtherTeam")]
        OtherTeam = 2,

        [Description("NationalTeam")]
        NationalTeam = 3,
        
        [Description("Missed")]
        Missed = 4,
       
        [Description("Sickness")]
        Sickness = 5,

        [Description("Other")]
        Other = 6,

        [Description("Present")]
        Present = 7,
    }
}
