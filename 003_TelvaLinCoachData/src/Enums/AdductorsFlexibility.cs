using System.ComponentModel;

namespace TelvaLin.Coach.Data.Enums
{
    public enum AdductorsFlexibility
    {
        [Description("Able")]
        Able = 1,

        [Description("Unfit")]
        Unfit = 2,

        [Description("Select")]
        Select = 3
    }
}
