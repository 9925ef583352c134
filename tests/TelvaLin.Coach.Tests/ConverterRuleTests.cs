/*
 * Tests the form helpers that turn field text into nullable numbers and back, and the adductors
 * flexibility enum into a nullable int and back: an empty or null field maps to null, and NotSet
 * pairs with null both ways.
 */
using TelvaLin.Coach.Core.Helpers;
using TelvaLin.Coach.Data.Enums;
using Xunit;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// Rules of the physical report form: an empty field is saved as empty, a filled one as its number.
    /// </summary>
    public class ConverterRuleTests
    {
        [Fact]
        public void EmptyNumberFieldsBecomeNullAndBack()
        {
            Assert.Null(IntNullableStringConverter.Convert(""));
            Assert.Null(IntNullableStringConverter.Convert((int?)null));
            Assert.Equal(12, IntNullableStringConverter.Convert("12"));
            Assert.Equal("12", IntNullableStringConverter.Convert(12));

            Assert.Null(DecimalNullableStringConverter.Convert((string)null));
            Assert.Null(DecimalNullableStringConverter.Convert((decimal?)null));
            // The text comes from 2.5m.ToString(), so the check follows the current culture's
            // decimal separator instead of a fixed "2.5".
            Assert.Equal(2.5m, DecimalNullableStringConverter.Convert(2.5m.ToString()));
            // "N2" keeps two decimals in the current culture, so 2.5 is expected as "2.50".
            Assert.Equal(2.5m.ToString("N2"), DecimalNullableStringConverter.Convert2Decimals(2.5m));
        }

        [Fact]
        public void AdductorsFlexibilityNotSetIsNull()
        {
            Assert.Null(AdductorsFlexibilityToNullabelIntConverter.Convert(AdductorsFlexibility.NotSet));
            Assert.Equal(AdductorsFlexibility.NotSet, AdductorsFlexibilityToNullabelIntConverter.Convert((int?)null));

            // Each value 1 to 3 must come back unchanged after going through the enum and back to
            // an int.
            foreach (var value in new[] { 1, 2, 3 })
            {
                var flexibility = AdductorsFlexibilityToNullabelIntConverter.Convert(value);
                Assert.Equal(value, AdductorsFlexibilityToNullabelIntConverter.Convert(flexibility));
            }
        }
    }
}
