/*
 * Two scheme kinds numbered from 1, with no zero member.
 */
namespace TelvaLin.Coach.Data.Enums
{
    public enum TrainingUnitschemeType
    {
        Image = 1,
        Scheme = 2
    }
}
