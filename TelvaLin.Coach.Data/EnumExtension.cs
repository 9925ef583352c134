/*
 * Reflection helpers that read attributes on enum members: description text, an intensity color
 * constant, and a map from each value's int to its description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelvaLin.Coach.Data.Attributes;
using TelvaLin.Coach.Data.Resources;

namespace TelvaLin.Coach.Data
{
    public static class EnumExtension
    {
        public static string ToDescription(this Enum value)
        {
            try
            {
                var field = value.GetType().GetField(value.ToString());
                var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                return attribute.Description;
            }
            catch (Exception e)
            {
                // A combined or undefined value has no matching field, and a member without
                // DescriptionAttribute gives a null attribute. Both cases throw and end here as
                // string.Empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Resolves a member's PositionColorAttribute name to the matching constant in
        /// LanronexColors.Intensity. Returns null when the value matches no named member, such as a
        /// combined or undefined value.
        /// </summary>
        public static string GetIntensityColor(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());

            if (field == null)
                return null;

            var attribute = Attribute.GetCustomAttribute(field, typeof(PositionColorAttribute)) as PositionColorAttribute;

            // Requires a PositionColorAttribute whose Color names a static field of
            // LanronexColors.Intensity.
            return typeof(LanronexColors.Intensity).GetField(attribute.Color).GetValue(null) as string;
        }

        public static Dictionary<int, string> ToDictionary<T>() where T : struct
        {
            // The struct constraint also admits non-enum types, so they are rejected here.
            if (!typeof(T).IsEnum) throw new InvalidOperationException();

            // Keys come from Convert.ToInt32 of each value, and undescribed members map to an
            // empty string.
            return Enum.GetValues(typeof(T)).Cast<Enum>().ToDictionary(t => Convert.ToInt32(t), v => v.ToDescription());
        }
    }
}
