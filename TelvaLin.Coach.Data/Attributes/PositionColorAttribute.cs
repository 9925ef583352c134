/*
 * Attribute holding one color string, with the default AttributeUsage since it declares none.
 */
using System;

namespace TelvaLin.Coach.Data.Attributes
{
    public class PositionColorAttribute : Attribute
    {
        public string Color { get; set; }
    }
}
