/*
 * Ten effort levels from 1 to 10, each with two names. ToString on a value with two names may
 * return either one, for example STRONG or ModerateHard for 5.
 */
namespace TelvaLin.Coach.Data.Enums
{
    public enum Intensity
    {
        VERY_EASY = 1,
        EASY = 2,
        MODERATED = 3,
        MODERATEDPLUS = 4,
        STRONG = 5,
        STRONGPLUS = 6,
        VERYSTRONG = 7,
        VERYSTRONGPLUS = 8,
        MAXIMUM = 9,
        MAXIMUMLIMIT = 10,
        VeryLight = VERY_EASY,
        Light = EASY,
        LightModerate = MODERATED,
        Moderate = MODERATEDPLUS,
        ModerateHard = STRONG,
        Hard = STRONGPLUS,
        HardVeryHard = VERYSTRONG,
        VeryHard = VERYSTRONGPLUS,
        VeryHardExtreme = MAXIMUM,
        Extreme = MAXIMUMLIMIT
       
    }
}
