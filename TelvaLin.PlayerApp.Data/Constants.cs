/*
 * Holds the app's shared strings: navigation view keys, sign-in settings and relative service
 * paths whose query values are filled either through string.Format placeholders or by appending to
 * a trailing equals sign. Only the client secret is resolved at run time, read once from the
 * environment when the class is first used.
 */
namespace TelvaLin.PlayerApp.Data
{
    public static class Constants
    {
        public const string APP_ID = "<APP_ID>";

        #region Views

        /// <summary>
        /// Each view key equals its own member name, so a key and nameof on the matching member
        /// give the same string.
        /// </summary>
        public const string AgendaView = "AgendaView";
        public const string WellBeingView = "WellBeingView";
        public const string NutritionalPlanView = "NutritionalPlanView";
        public const string RehabilitationPlanView = "RehabilitationPlanView";
        public const string RehabilitationDetailView = "RehabilitationDetailView";
        public const string ExerciseFeedbackView = "ExerciseFeedbackView";
        public const string StatisticsView = "StatisticsView";
        public const string TrainingSessionView = "TrainingSessionView";
        public const string MedicalPrescriptionView = "MedicalPrescriptionView";
        public const string TrainingView = "TrainingView";
        public const string TrainingDetailView = "TrainingDetailView";
        public const string ContentExercisesView = "ContentExercisesView";
        public const string QuestionnairesView = "QuestionnairesView";
        public const string QuestionnaireDetailView = "QuestionnaireDetailView";
        public const string HealthView = "HealthView";

        #endregion

        #region Credentials

        public const string DEMO_USER = "demo.user@sample.example";
        public const string DEMO_PASS = "<DEMO_PASSWORD>";

        #endregion

        public const string REHAB_APOSTROPHE = "'";
        public const string PLAYER_SERVICE_BASE_URL = "https://app.sportsplatform.example";
        public const string LOGIN_BRARADOR_AUTHORITY = "https://auth.sportsplatform.example";
        /// <summary>
        /// Unlike its neighbours this is static readonly, not const, because it comes from the
        /// environment during class initialisation; it is null if the variable is not set, and
        /// later changes to the environment are not seen.
        /// </summary>
        public static readonly string LOGIN_BRARADOR_CLIENT_SECRET = System.Environment.GetEnvironmentVariable("TELVALIN_CLIENT_SECRET");
        public const string LOGIN_BRARADOR_SCHEME = "braradorplayer";
        public const string LOGIN_BRARADOR_CLIENT_ID = "<CLIENT_ID>";
        /// <summary>
        /// Scopes are separated by single spaces, as OpenID Connect expects.
        /// </summary>
        public const string LOGIN_BRARADOR_SCOPE = "openid profile custom";
        public const string LOGIN_BRARADOR_HOST = "callback";
        /// <summary>
        /// Must stay equal to the scheme, then ://, then the host above; changing one of those
        /// three without the others breaks the match.
        /// </summary>
        public const string LOGIN_BRARADOR_REDIRECT_URI = "braradorplayer://callback";

        /// <summary>
        /// The trailing space lets a token be appended directly, giving Bearer, one space, then the
        /// token.
        /// </summary>
        public const string TOKEN_TYPE = "Bearer ";
        public const string SERVICE_ACCOUNT_MODIFIER = "Player";
        /// <summary>
        /// Paths with numbered placeholders go through string.Format; here {0} is the start date
        /// and {1} the end date, in that order.
        /// </summary>
        public const string SERVICE_PLAYER_NUTRITION_URL = "/api/Player/Nutrition/GetDailyPlans?startDate={0}&endDate={1}";
        public const string SERVICE_PLAYER_WELLBEING_RECORDS_URL = "/api/Player/WelBeing/GetRecords?startDate={0}&endDate={1}";
        /// <summary>
        /// Ends with date= and has no placeholder, so the value must be appended by concatenation;
        /// string.Format would return the path unchanged.
        /// </summary>
        public const string SERVICE_PLAYER_WELLBEING_CREATE_UDATE_RECORD_URL = "/api/Player/WelBeing/CreateOrUpdate?date=";

        public const string SERVICE_PLAYER_TRAINING_STATISTICS_URL = "/api/Player/Statistics/Training/Get?seasonId=";
        public const string SERVICE_PLAYER_GAMES_STATISTICS_URL = "/api/Player/Statistics/Game/Get?seasonId=";

        public const string SERVICE_PLAYER_REHABILITATION_PLANS_URL = "/api/Player/Recovery/GetAllRecoveryAndMaintenancePlans";
        public const string SERVICE_PLAYER_INFO_URL = "/api/Player/Info/Get";
        public const string SERVICE_PLAYER_TRAINING_SESSION_URL = "/api/Player/Training/GetAll?date=";
        public const string SERVICE_PLAYER_TRAINING_SESSION_MISSING_URL = "/api/Player/Training/GetMissing";
        public const string SERVICE_PLAYER_TRAINING_SESSION_UPDATE_URL = "/api/Player/Training/UpdateIntensity";
        /// <summary>
        /// The API version is fixed in the path itself, so only the two date placeholders remain to
        /// be filled.
        /// </summary>
        public const string SERVICE_PLAYER_CALENDAR_URL = "/api/Player/Calendar/GetEvents?api-version=2.0&startDate={0}&endDate={1}";
        public const string SERVICE_PLAYER_GET_PRESCRIPTIONS_URL = "/api/Player/Prescription/GetByDates?startDate={0}&endDate={1}";
        /// <summary>
        /// Takes three arguments in the order exercise id, start date, end date.
        /// </summary>
        public const string SERVICE_PLAYER_EXERCISE_FEEDBACK_RECORDS_URL = "/api/Player/Recovery/GetFeedbacks?exerciseId={0}&startDate={1}&endDate={2}";
        public const string SERVICE_PLAYER_EXERCISE_FEEDBACK_CREATE_UDATE_RECORD_URL = "/api/Player/Recovery/CreateOrUpdate";
        public const string SERVICE_PLAYER_DASHBOARD_INTENSITY_URL = "/api/Player/Dashboard/GetIntensityStatistics";
        public const string SERVICE_PLAYER_DASHBOARD_WELLBEING_URL = "/api/Player/Dashboard/GetWellbeingStatistics";
        public const string SERVICE_PLAYER_GET_SHARED_TRAINING_UNITS_URL = "/api/Player/Training/GetSharedTrainingUnits?startDate={0}&endDate={1}";
        public const string SERVICE_PLAYER_GET_TRAINING_UNIT = "/api/Player/Training/GetTrainingUnit";
        /// <summary>
        /// {0} is the file token and {1} the access token, both carried in the query string rather
        /// than in a header.
        /// </summary>
        public const string SERVICE_PLAYER_TRAINING_GET_SCHEME = "/api/Player/Training/GetScheme?fileToken={0}&access_token={1}";
        public const string SERVICE_PLAYER_QUESTIONNAIRES_GET_SUMMARIES = "/api/Player/FeedbackQuestionnaire/GetCalendarFeedbackQuestionnaires?startDate={0}&endDate={1}";
        public const string SERVICE_PLAYER_QUESTIONNAIRES_GET_DETAILED = "/api/Player/FeedbackQuestionnaire/GetPlayerFeedbackQuestionnaire?questionnaireId={0}&date={1}";
        public const string SERVICE_PLAYER_QUESTIONNAIRES_SAVE_RESPONSE = "/api/Player/FeedbackQuestionnaire/SavePlayerFeedbackQuestionnaire";

        public const string SERVICE_PLAYER_HEALTH_GET_LAST_UPDATE_HEALTH = "/api/Player/WelBeing/GetLastUpdatePlayerHealth";
        public const string SERVICE_PLAYER_HEALTH_CREATE_HEALTH= "/api/Player/WelBeing/CreatePlayerHealth";

        public const string SERVICE_GET_FILE_WITH_TOKEN_URL = "/api/Files/Get?fileToken={0}&access_token={1}";
        public const int QUESTIONNAIRE_EXPIRATION_DAYS = 10;
    }
}
