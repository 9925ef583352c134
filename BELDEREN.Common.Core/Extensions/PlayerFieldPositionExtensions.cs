/*
 * Maps a player's field position to the hex colour of its line for display. The switch goes by the
 * enum's numeric value, so each second-set name that shares a value with a first-set name takes
 * that name's colour, and every value from 1 to 18 falls into one of four groups.
 */
using BELDEREN.Common.Core.Enums;

namespace BELDEREN.Common.Core.Extensions
{
    public static class PlayerFieldPositionExtensions
    {
        #region Colours
        // The same values as TelvaLin.Coach.Data.Resources.LanronexColors.GamePosition (and its
        // WHITE), copied because the shared core does not reference the coach data.
        public const string GOALKEEPER_COLOR = "#ec932f";
        public const string DEFENSE_COLOR = "#e14d57";
        public const string MIDFIELDER_COLOR = "#71b37c";
        public const string FORWARD_COLOR = "#5290e9";
        private const string UNKNOWN_COLOR = "#FFFFFF";
        #endregion

        /// <summary>
        /// The hex colour of the position's line (goalkeeper, defense, midfield, attack); white
        /// for an unknown position.
        /// </summary>
        public static string GetPositionColor(this PlayerFieldPositionEnum position)
        {
            // An alias such as RightWinger (10) matches the RightWing case by its value; listing
            // the alias as its own case label would not compile, since two labels would share one
            // value.
            switch (position)
            {
                case PlayerFieldPositionEnum.Goalkeeper:
                    return GOALKEEPER_COLOR;
                case PlayerFieldPositionEnum.RightBack:
                case PlayerFieldPositionEnum.LeftBack:
                case PlayerFieldPositionEnum.CentralDefender:
                case PlayerFieldPositionEnum.DefensiveMidfield:
                // Fullback (14) and the two side defensive midfielders (15, 16) have values of
                // their own, so they need their own labels here.
                case PlayerFieldPositionEnum.Fullback:
                case PlayerFieldPositionEnum.LeftDefensiveMidfielder:
                case PlayerFieldPositionEnum.RightDefensiveMidfielder:
                    return DEFENSE_COLOR;
                case PlayerFieldPositionEnum.LeftWing:
                case PlayerFieldPositionEnum.CentralMidfield:
                case PlayerFieldPositionEnum.RightWing:
                case PlayerFieldPositionEnum.Striker:
                case PlayerFieldPositionEnum.LeftOutsideMidfielder:
                case PlayerFieldPositionEnum.RightOutsideMidfielder:
                    return MIDFIELDER_COLOR;
                case PlayerFieldPositionEnum.Winger:
                case PlayerFieldPositionEnum.Forward:
                case PlayerFieldPositionEnum.LeftForward:
                case PlayerFieldPositionEnum.RightForward:
                    return FORWARD_COLOR;
                // Reached only for values outside 1 to 18, e.g. (PlayerFieldPositionEnum)0, which
                // gives white.
                default:
                    return UNKNOWN_COLOR;
            }
        }
    }
}
