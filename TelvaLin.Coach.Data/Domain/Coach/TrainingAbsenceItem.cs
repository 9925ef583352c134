/*
 * Selectable absence option: numeric Id, display Name and a selection flag.
 */
namespace TelvaLin.Coach.Data.Domain.Coach
{
    public class TrainingAbsenceItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }
}
