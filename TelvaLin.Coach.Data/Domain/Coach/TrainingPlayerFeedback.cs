/*
 * Carries one player's training feedback as two integer codes: absence type and intensity.
 */
namespace TelvaLin.Coach.Data.Domain.Coach
{
    public class TrainingPlayerFeedback
    {
        public int AbsenceType { get; set; }
        public int Intensity { get; set; }
    }
}
