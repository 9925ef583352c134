namespace TelvaLin.Coach.Data.Enums
{
    public enum PlayerStateEnum
    {
        Rest = 1,
        Readaptation = 2,
        PartialTraining = 3,
        CompleteTraining = 4,
        FitToPlay = 5
    }
}
