namespace TelvaLin.Coach.Data.Enums
{
    public enum PlayerStateEnum
    {
        Rest = 1,
        Readaptation = 2,
        ReAdaptation = Readaptation,
        PartialTraining = 3,
        CompleteTraining = 4,
        FitToPlay = 5,
        // States of the medical row; a name that means a state above has its value.
        Rested = Rest,
        InRehabilition = Readaptation,
        Injured = 6,
        Sick = 7,
        Suspended = 8
    }
}
