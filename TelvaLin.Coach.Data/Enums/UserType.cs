/*
 * Fixed numeric codes declared out of numeric order; 16 has no member.
 */
namespace TelvaLin.Coach.Data.Enums
{
    public enum UserType
    {
        COACH = 17,
        TECHNICAL_DIRECOR = 15,
        PHYSICAL_TRAINING_CORDINATOR = 18
    }
}
