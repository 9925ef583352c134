/*
 * A dated wellbeing value; Value is nullable, so a date may have none.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class WellbeingStatistic
    {
        public DateTime Date { get; set; }
        public double? Value { get; set; }
    }
}
