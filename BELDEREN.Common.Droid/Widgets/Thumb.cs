/*
 * Says which of two thumbs, upper or lower, is meant.
 */
namespace BELDEREN.Common.Droid.Widgets
{
    public enum Thumb {
        Upper,
        Lower
    }
}
