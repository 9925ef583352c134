/*
 * Six levels numbered 1 to 6. Description holds display text with slashes that member names cannot
 * contain, so AB shows as "A/B".
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum SportsLevelType
    {
        [Description("A")]
        A = 1,

        [Description("A/B")]
        AB = 2,

        [Description("B")]
        B = 3,

        [Description("B/C")]
        BC = 4,

        [Description("C")]
        C = 5,

        [Description("D")]
        D = 6
    }
}
