namespace BELDEREN.Common.Core.Enums
{
    /// <summary>
    /// A player's position on the field, as the server numbers it. Screens name the positions in
    /// two ways; a name of the second set that means the same position as one of the first has
    /// the same value.
    /// </summary>
    public enum PlayerFieldPositionEnum
    {
        Goalkeeper = 1,
        RightBack = 2,
        LeftBack = 3,
        CentralDefender = 4,
        DefensiveMidfield = 5,
        LeftWing = 6,
        Winger = 7,
        CentralMidfield = 8,
        Forward = 9,
        RightWing = 10,
        LeftForward = 11,
        Striker = 12,
        RightForward = 13,

        GoalKeeper = Goalkeeper,
        CentralDefense = CentralDefender,
        LeftWinger = LeftWing,
        RightWinger = RightWing,
        MiddleDefensiveMidfielder = DefensiveMidfield,
        MiddleOutsideMidfielder = CentralMidfield,
        Fullback = 14,
        LeftDefensiveMidfielder = 15,
        RightDefensiveMidfielder = 16,
        LeftOutsideMidfielder = 17,
        RightOutsideMidfielder = 18
    }
}
