/*
 * Effort levels run from 1 to 10, with NotSet as -1; a default zero matches no member.
 */
namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum TrainingSessionEnum
    {
        VeryEasy = 1,
        Easy = 2,
        Moderated = 3,
        ModeratedPlus = 4,
        Strong = 5,
        StrongPlus = 6,
        VeryStrong = 7,
        VeryStrongPlus=8,         
        Maximum=9,
        MaximumLimit=10,
        NotSet=-1
    }
}
