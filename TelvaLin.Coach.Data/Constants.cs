/*
 * Compile-time strings and numbers shared across the app: view keys, service paths, login
 * settings, format patterns and the intensity range. Three values are read from environment
 * variables when the class is first used. Path constants take one of three forms: used whole,
 * filled by string.Format through numbered placeholders, or ending in "=" so an id is appended
 * directly.
 */
namespace TelvaLin.Coach.Data
{
    public static class Constants
    {
        #region App Constants

        public const string APP_ID = "belderen_coach";

        /// <summary>
        /// Each view key equals its own constant name, so the keys stay distinct as long as the
        /// names do.
        /// </summary>
        public const string SubscriptionsView = "SubscriptionsView";

        public const string NavigationMenuView = "NavigationMenuView";

        public const string NotificationsView = "NotificationsView";

        public const string EffortPerceptionView = "EffortPerceptionView";

        public const string PhysicalView = "PhysicalView";
        public const string PhysicalReportsView = "PhysicalReportsView";
        public const string PhysicalDetailView = "PhysicalDetailView";

        public const string TrainingView = "TrainingView";
        public const string TrainingDetailView = "TrainingDetailView";

        public const string ContentExercisesView = "ContentExercisesView";

        public const string WellBeingView = "WellBeingView";
        public const string WellBeingPlayerReportsView = "WellBeingPlayerReportsView";

        public const string MedicalSquadView = "MedicalSquadView";
        public const string MedicalSquadDetailView = "MedicalSquadDetailView";

        public const string SettingsView = "SettingsView";
        public const string AgendaView = "AgendaView";

        public const string DEMO_USER = "demo.user@sportsapp.example";
        public const string DEMO_PASS = "<DEMO_PASSWORD>";

        public const string SEMI_COLUMN_WITH_SPACE = ": ";

        /// <summary>
        /// Composite format that uses the same placeholder twice. For example, string.Format with
        /// "-" gives "dd - MMMM - yyyy", a custom date pattern. Any letters in the inserted
        /// separator that are date specifiers, such as d or y, are read as date fields unless they
        /// are quoted.
        /// </summary>
        public const string TRAINING_PLANS_DATE = "dd {0} MMMM {0} yyyy";

        /// <summary>
        /// A spaced hyphen: splitting "A - B" on it yields "A" and "B", and a part that itself
        /// contains the same sequence yields extra pieces.
        /// </summary>
        public const string CLUB_TEAM_SPLIT_VALUE = " - ";

        #endregion
        #region Globals
        #region Login Globals
        public const string COACH_SERVICE_BASE_URL = "https://app.sportsapp.example";
        public const string LOGIN_BRARADOR_AUTHORITY = "https://auth.sportsapp.example";
        /// <summary>
        /// Read once, when the class initializes. GetEnvironmentVariable yields null when the
        /// variable is unset, and later changes to the environment are not seen.
        /// </summary>
        public static readonly string LOGIN_BRARADOR_CLIENT_SECRET = System.Environment.GetEnvironmentVariable("TELVALIN_CLIENT_SECRET");
        public const string LOGIN_BRARADOR_SCHEME = "braradorcoach";
        public const string LOGIN_BRARADOR_CLIENT_ID = "<CLIENT_ID>";
        public const string LOGIN_BRARADOR_SCOPE = "openid profile custom";
        public const string LOGIN_BRARADOR_HOST = "callback";
        /// <summary>
        /// The value is the scheme and host constants above joined by "://", and nothing here keeps
        /// the three in step.
        /// </summary>
        public const string LOGIN_BRARADOR_REDIRECT_URI = "braradorcoach://callback";

        /// <summary>
        /// The trailing space lets the token be concatenated directly after the word.
        /// </summary>
        public const string TOKEN_TYPE = "Bearer ";

        public const string BRARADOR_DATE_FORMAT = "yyyy-MM-dd";

        public const string SERVICE_ACCOUNT_MODIFIER = "Coach";
        public const string SERVICE_TRAINING_GET_TEAMS = "/api/Common/GetTeams";
        public const string SERVICE_TRAINING_FIND_TRAINING_UNITS = "/api/Coach/Training/FindTrainingUnits";
        public const string SERVICE_TRAINING_GET_TRAINING_UNITS = "/api/Coach/Training/GetTrainingUnit";
        public const string SERVICE_TRAINING_UPDATE_TRAINING_UNIT = "/api/Coach/Training/UpdatePlayerIntensity";
        /// <summary>
        /// {0} takes the file token and {1} the access token; string.Format inserts both as given,
        /// with no URL escaping.
        /// </summary>
        public const string SERVICE_TRAINING_GET_SCHEME = "/api/Coach/Training/GetScheme?fileToken={0}&access_token={1}";
        public const string SERVICE_TRAINING_GET_TRAINING_CONTROL = "/api/Coach/Training/GetTrainingControl";

        public const string SERVICE_TRAINING_FIND_PLAYERS = "/api/Coach/TrainingEvaluation/FindPlayers";
        /// <summary>
        /// The query value is concatenated right after "=", so whatever the caller appends becomes
        /// the id text unchanged.
        /// </summary>
        public const string SERVICE_TRAINING_FIND_INTERNAL_REPORTS = "/api/Coach/TrainingEvaluation/FindInternalReports?playerId=";
        public const string SERVICE_TRAINING_GET_INTERNAL_REPORT = "/api/Coach/TrainingEvaluation/GetInternalReport?id=";
        public const string SERVICE_TRAINING_UPDATE_INTERNAL_REPORT = "/api/Coach/TrainingEvaluation/UpdatePhysicalEvaluation";

        public const string SERVICE_WELLBEING_FIND = "/api/Coach/WelBeing/Find";
        public const string SERVICE_WELLBEING_GET_RECORD_BY_ID = "/api/Coach/WelBeing/GetRecordDetails?recordId=";

        public const string SERVICE_TRAINING_POST_FIND_TEAMS = "/api/Coach/TeamStatus/FindTeams";
        public const string SERVICE_TRAINING_GET_PLAYERS = "/api/Coach/TeamStatus/GetPlayers?teamId=";

        public const string SERVICE_DASHBOARD_GET_NEXT_GAMES = "/api/Coach/Dashboard/GetNextGames";
        public const string SERVICE_DASHBOARD_GET_TRAINING_SESSIONS = "/api/Coach/Dashboard/GetTrainingSessions";
        public const string SERVICE_DASHBOARD_GET_TEAM_STATUS = "/api/Coach/Dashboard/GetTeamStatus?teamId=";
        /// <summary>
        /// {0} and {1} take the start and end dates; their text form is whatever the caller passes
        /// in.
        /// </summary>
        public const string SERVICE_COACH_CALENDAR_URL = "/api/Coach/Calendar/GetEvents?startDate={0}&endDate={1}";


        public const string SERVICE_GET_FILE_WITH_TOKEN_URL = "/api/Files/Get?fileToken={0}&access_token={1}";

        /// <summary>
        /// Both are read from the environment at class initialization and are null when unset.
        /// </summary>
        public static readonly string WEB_API_CIPHER_PASSWORD_TEST = System.Environment.GetEnvironmentVariable("TELVALIN_CIPHER_PASSWORD");
        public static readonly string WEB_API_CIPHER_SALT_TEST = System.Environment.GetEnvironmentVariable("TELVALIN_CIPHER_SALT");
        #endregion
        #endregion

        #region Messages

        public const string RELOAD_DATA_NOTIFICATIONS_MESSENGER = "reloadDataNotifications";
        #endregion

        /// <summary>
        /// These match the lowest and highest Intensity enum values, 1 for VERY_EASY and 10 for
        /// MAXIMUMLIMIT.
        /// </summary>
        public const int MIN_RANGE_INTENSITY = 1;
        public const int MAX_RANGE_INTENSITY = 10;
    }
}
