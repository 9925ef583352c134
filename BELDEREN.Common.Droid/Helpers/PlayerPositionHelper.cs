/*
 * Maps a player position to Android resource ids. The badge goes through GetPositionColor, so
 * positions that share a colour share a drawable, while the initials switch on the position
 * itself. Both methods return 0 when nothing matches, and callers must check for it, since 0 is
 * never a valid resource id.
 */
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Extensions;

namespace BELDEREN.Common.Droid.Helpers
{
    /// <summary>
    /// The badge drawable and the initials of a player's position. The badges follow the lines that
    /// GetPositionColor groups the positions in (goalkeeper, defense, midfield, attack).
    /// </summary>
    public static class PlayerPositionHelper
    {
        #region Methods
        /// <summary>
        /// The drawable resource id of the position's badge background; 0 for an unknown position.
        /// </summary>
        public static int GetPositionDrawable(PlayerFieldPositionEnum position)
        {
            // Switching on the colour means a position moved to another line only needs
            // GetPositionColor to change. The case labels require the colour fields to be
            // compile-time constants.
            switch (position.GetPositionColor())
            {
                case PlayerFieldPositionExtensions.GOALKEEPER_COLOR:
                    return Resource.Drawable.position_goalkeeper_background;
                case PlayerFieldPositionExtensions.DEFENSE_COLOR:
                    return Resource.Drawable.position_defense_background;
                case PlayerFieldPositionExtensions.MIDFIELDER_COLOR:
                    return Resource.Drawable.position_medium_background;
                case PlayerFieldPositionExtensions.FORWARD_COLOR:
                    return Resource.Drawable.position_attack_background;
                default:
                    // A colour equal to none of the four constants, such as one added later, lands
                    // here and gets no badge.
                    return 0;
            }
        }

        /// <summary>
        /// The string resource id of the position's initials (e.g. "GK"); 0 for a position that
        /// has none.
        /// </summary>
        public static int GetPositionInitialsResourceId(PlayerFieldPositionEnum position)
        {
            // Unlike the badge, each position needs its own case here; a position added to the
            // enum returns 0 until it gets one.
            switch (position)
            {
                case PlayerFieldPositionEnum.Goalkeeper:
                    return Resource.String.goalkeeper_position;
                case PlayerFieldPositionEnum.RightBack:
                    return Resource.String.right_back_initials_position;
                case PlayerFieldPositionEnum.LeftBack:
                    return Resource.String.left_back_initials_position;
                case PlayerFieldPositionEnum.CentralDefender:
                    return Resource.String.central_defender_initials_position;
                case PlayerFieldPositionEnum.DefensiveMidfield:
                    return Resource.String.defensive_midfield_initials_position;
                case PlayerFieldPositionEnum.LeftWing:
                    return Resource.String.left_wing_initials_position;
                // Winger has its own resource, separate from LeftWing and RightWing.
                case PlayerFieldPositionEnum.Winger:
                    return Resource.String.winger_initials_position;
                case PlayerFieldPositionEnum.CentralMidfield:
                    return Resource.String.central_midfield_initials_position;
                case PlayerFieldPositionEnum.Forward:
                    return Resource.String.forward_initials_position;
                case PlayerFieldPositionEnum.RightWing:
                    return Resource.String.right_wing_initials_position;
                case PlayerFieldPositionEnum.LeftForward:
                    return Resource.String.left_forward_initials_position;
                case PlayerFieldPositionEnum.Striker:
                    return Resource.String.striker_initials_position;
                case PlayerFieldPositionEnum.RightForward:
                    return Resource.String.right_forward_initials_position;
                // Any value not listed, including an int cast to the enum outside its members,
                // falls through to 0.
                default:
                    return 0;
            }
        }
        #endregion
    }
}
