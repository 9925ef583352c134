/*
 * NotSet is zero and has no Description, so default values read as NotSet.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum AdductorsFlexibility
    {
        NotSet = 0,

        [Description("Able")]
        Able = 1,

        [Description("Unfit")]
        Unfit = 2,

        [Description("Select")]
        Select = 3
    }
}
