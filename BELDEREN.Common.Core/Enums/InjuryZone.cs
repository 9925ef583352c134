namespace BELDEREN.Common.Core.Enums
{
    /// <summary>
    /// A zone of the body figure; questionnaire answers name it by its member name.
    /// </summary>
    public enum InjuryZone
    {
        InferiorLeftLeg = 0,
        InferiorRightLeg = 1,
        PelvisAndHips = 2,
        InferiorLeftKnee = 3,
        InferiorRightKnee = 4,
        InferiorLeftAnkle = 5,
        InferiorRightAnkle = 6,
        InferiorLeftFoot = 7,
        InferiorRightFoot = 8,
        SuperiorLeftArm = 9,
        SuperiorRightArm = 10,
        SuperiorLeftForearm = 11,
        SuperiorRightForearm = 12,
        SuperiorLeftElbow = 13,
        SuperiorRightElbow = 14,
        SuperiorLeftHand = 15,
        SuperiorRightHand = 16,
        SuperiorLeftShoulder = 17,
        SuperiorRightShoulder = 18,
        Head = 19,
        NeckAndThroat = 20,
        Upper = 21,
        Lower = 22
    }
}
