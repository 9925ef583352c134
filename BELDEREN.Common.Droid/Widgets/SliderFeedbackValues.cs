/*
 * Ten feedback ratings numbered 1 to 10, from Awful up to Incredible.
 */
namespace BELDEREN.Common.Droid.Widgets
{
    public enum SliderFeedbackValues
    {
        Awful = 1,
        Bad = 2,
        Weak = 3,
        Limited = 4,
        Normal = 5,
        Fair = 6,
        Good = 7,
        Great = 8,
        Amazing = 9,
        Incredible = 10,

    }
}
