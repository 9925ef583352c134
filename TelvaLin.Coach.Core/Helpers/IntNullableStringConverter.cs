/*
 * Converts between nullable ints and strings, treating null or empty text as no value.
 */
using System;

namespace TelvaLin.Coach.Core.Helpers
{
    public static class IntNullableStringConverter
    {
        public static int? Convert(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            // Throws on non-numeric or out-of-range text.
            return int.Parse(value);
        }

        public static string Convert(int? value)
        {
            return value == null ? null : value.Value.ToString();
        }
    }
}
