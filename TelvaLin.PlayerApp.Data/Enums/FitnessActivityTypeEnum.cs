/*
 * An unassigned field of this type defaults to NoActivity, whose value is zero.
 */
namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum FitnessActivityTypeEnum
    {
        NoActivity = 0,
        Others = 1,
        WalkingRunning = 2,
        Biking = 3,
        Football = 4
    }
}
