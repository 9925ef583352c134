/*
 * Swipable stack layout states: closed, opened left or right, or unknown.
 */
namespace BELDEREN.Common.Droid.Widgets
{
    public enum SwipableStackLayoutState
    {
        Closed,
        LeftOpened,
        RightOpened,
        Unknown
    }
}
