/*
 * One player's row in a training control, holding ExpectedIntensity, Intensity and
 * AutoEvalIntensity. Each is nullable, so an empty entry stays null. The row also has a Position
 * and an IsLast flag.
 */
using System;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class TrainingControlItem
    {
        public Guid Id { get; set; }
        public Guid PlayerId { get; set; }
        public string PlayerName { get; set; }
        public Guid TrainingUnityId { get; set; }
        public int? ExpectedIntensity { get; set; }
        public int? Intensity { get; set; }
        public int? AutoEvalIntensity { get; set; }
        public int Position { get; set; }
        public bool IsLast { get; set; }
    }
}
