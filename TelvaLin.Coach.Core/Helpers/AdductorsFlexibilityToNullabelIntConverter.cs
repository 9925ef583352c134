/*
 * Maps the AdductorsFlexibility enum to a nullable int and back, with NotSet standing for null on
 * both sides.
 */
using TelvaLin.Coach.Data.Enums;
using System;

namespace TelvaLin.Coach.Core.Helpers
{
    public static class AdductorsFlexibilityToNullabelIntConverter
    {

        public static int? Convert(AdductorsFlexibility adductorsFlexibility)
        {
            switch (adductorsFlexibility)
            {
                case AdductorsFlexibility.NotSet:
                    return null;
            }

            return (int)adductorsFlexibility;
        }

        public static AdductorsFlexibility Convert(int? i)
        {
            // The cast does no range check, so any int becomes an AdductorsFlexibility value, even
            // one the enum doesn't define.
            return i == null ? AdductorsFlexibility.NotSet : (AdductorsFlexibility)i;
        }
    }
}
