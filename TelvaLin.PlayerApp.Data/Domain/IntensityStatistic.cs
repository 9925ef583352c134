/*
 * Holds one date's actual, expected and self-evaluated intensity, each nullable so a missing value
 * stays null.
 */
using System;

namespace TelvaLin.PlayerApp.Data.Domain
{
    public class IntensityStatistic
    {
        public DateTime Date { get; set; }

        public double? Intensity { get; set; }

        public double? ExpectedIntensity { get; set; }

        public double? AutoEvalIntensity { get; set; }
    }
}
