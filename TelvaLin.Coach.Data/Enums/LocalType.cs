/*
 * Venue kinds numbered 1 to 5, whose Description text repeats the member name; no member is zero.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum LocalType
    {
        [Description("Room")]
        Room = 1,

        [Description("Field")]
        Field = 2,

        [Description("Gym")]
        Gym = 3,

        [Description("Academy")]
        Academy = 4,

        [Description("Stadium")]
        Stadium = 5
    }
}
