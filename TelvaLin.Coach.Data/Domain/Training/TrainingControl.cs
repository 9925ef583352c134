/*
 * Splits training control rows into Players and Goalkeepers lists, both null until assigned.
 */
using System.Collections.Generic;

namespace TelvaLin.Coach.Data.Domain.Training
{
    public class TrainingControl
    {
        public List<TrainingControlItem> Players { get; set; }
        public List<TrainingControlItem> Goalkeepers { get; set; }
    }
}
