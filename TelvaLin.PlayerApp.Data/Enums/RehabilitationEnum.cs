/*
 * Plan kinds are numbered from one, so a default zero matches no named member.
 */
namespace TelvaLin.PlayerApp.Data.Enums
{
    public enum RehabilitationEnum
    {
        Rehabilitation = 1,
        Maintenance = 2,
        Cardiotraining = 3
    }
}
