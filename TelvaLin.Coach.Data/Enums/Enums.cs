/*
 * Language codes start at 1, while SideMenuTypeEnum members take the implicit values 0 and 1.
 */
using System.Xml.Serialization;

namespace TelvaLin.Coach.Data.Enums
{
    public enum Language
    {
        EN=1,        
        PT=2,
        AR=3
    }      

    public enum SideMenuTypeEnum
    {
        LINEAR,
        GRID
    }
}
