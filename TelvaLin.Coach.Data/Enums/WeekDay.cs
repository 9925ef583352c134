/*
 * Days numbered from Sunday as 1 to Saturday as 7, one above System.DayOfWeek. Monday, which is 1
 * there, is 2 here, so converting adds one.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum WeekDay
    {
        [Description("Sunday")]
        Sunday = 1,

        [Description("Monday")]
        Monday = 2,

        [Description("Tuesday")]
        Tuesday = 3,

        [Description("Wednesday")]
        Wednesday = 4,

        [Description("Thursday")]
        Thursday = 5,

        [Description("Friday")]
        Friday = 6,

        [Description("Saturday")]
        Saturday = 7
    }
}
