/*
 * Hex color strings kept as constants, with the nested structs GamePosition and Intensity serving
 * only as name scopes. Six-digit values are RGB, and eight-digit ones put an alpha pair first, as
 * in the #AARRGGBB form that XAML reads.
 */
namespace TelvaLin.Coach.Data.Resources
{
    public static class LanronexColors
    {
        public const string WHITE = "#FFFFFF";
        public const string BLUE = "#FF4B6CB7";
        public const string BLACK = "#FF000000";

        /// <summary>
        /// GREEN and NAVIGATIONBAR_GREEN_COLOR share a value but are separate constants, so editing
        /// one leaves the other as it is.
        /// </summary>
        public const string GREEN = "#018858";
        public const string NAVIGATIONBAR_GREEN_COLOR = "#018858";

        public const string BACKGROUND_GREY_COLOR = "#353535";
        public const string BACKGROUND_GREY_COLOR_ITEM = "#252525";
        /// <summary>
        /// BACKGROUND_GREY_COLOR with alpha AA, which is 170 of 255, or about two-thirds opaque.
        /// </summary>
        public const string BACKGROUND_GREY_COLOR_TRANSPARANT = "#AA353535";
        public const string DARKER_GREY_COLOR = "#313131";
        public const string LIGHT_GREY_COLOR = "#999999";
        public const string SELECTION_GREY_COLOR = "#e2e2e2";

        public const string YELLOW_WARNING_COLOR = "#F5A623";

        public const string DARKER_BLUE_COLOR = "#112870";
        public const string LIGHT_BLUE_COLOR = "#4583C2";
        public const string BACKGROUND_BLUE_COLOR = "#28bde2";

        public struct GamePosition
        {
            public const string GOALKEEPER_COLOR = "#ec932f";
            public const string DEFENSE_COLOR = "#e14d57";
            public const string MIDFIELDER_COLOR = "#71b37c";
            public const string FORWARD_COLOR = "#5290e9";
        }

        /// <summary>
        /// Five colors, while the Intensity enum in the Enums namespace has ten levels; this struct
        /// is a separate type from that enum.
        /// </summary>
        public struct Intensity
        {
            public const string VERY_EASY_COLOR = "#568fe9";
            public const string MODERATED_COLOR = "#1b5978";
            public const string STRONG_COLOR = "#79aa00";
            public const string VERY_STRONG_COLOR = "#d1a300";
            public const string MAXIMUM_COLOR = "#E04023";
        }
    }
}
