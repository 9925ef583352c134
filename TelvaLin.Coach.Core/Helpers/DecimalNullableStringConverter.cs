/*
 * Converts between nullable decimals and strings, treating null or empty text as no value.
 */
using System;

namespace TelvaLin.Coach.Core.Helpers
{
    public static class DecimalNullableStringConverter
    {
        public static decimal? Convert(string i)
        {
            if (string.IsNullOrEmpty(i))
                return null;

            // Parses with the current culture and throws FormatException on text that isn't a
            // number.
            return decimal.Parse(i);
        }

        public static string Convert(decimal? i)
        {
            return i == null ? null : i.Value.ToString(); 
        }

        public static string Convert2Decimals(decimal? i)
        {
            // "N2" adds group separators, e.g. 1234.5 gives "1,234.50" in en-US.
            return i == null ? null : i.Value.ToString("N2");
        }
    }
}
