/*
 * Defines four distinct values; BodyCoordinates and NRS are aliases equal to HumanBody and
 * IntervalSlider.
 */
namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum FeedbackQuestionDataType
    {
        IntervalSlider = 1,
        TextBox = 2,
        HumanBody = 3,
        Urine = 4,
        BodyCoordinates = HumanBody,
        NRS = IntervalSlider
    }
}
