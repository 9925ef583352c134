/*
 * Operation error codes, with None at zero as the default. Codes 1 to 17 run without gaps, and
 * ServiceTimeout sits apart at 999, so new codes added after 17 do not collide with it.
 */
namespace TelvaLin.Coach.Data.Enums
{
    public enum OperationErrorCodeEnum
    {
        None = 0,

        SystemError = 1,

        NotFound = 2,

        OldPasswordMismatch = 3,

        AppUserIsLockedOut = 4,

        DuplicateEmail = 5,

        DuplicateUsername = 6,

        DuplicateTargetForIncomeComponentAndRangeDate = 7,

        TooMuchTeamsForSelectedMode = 8,

        DuplicateAssociation = 9,

        InvalidStateTransition = 10,

        DuplicateDailyTrainingRecord = 11,

        InvalidArguments = 12,

        InvalidToken = 13,

        Forbidden = 14,

        InvalidUserPassword = 15,

        InvalidAuthenticationType = 16,

        InvalidCulture = 17,

        ServiceTimeout = 999
    }
}
