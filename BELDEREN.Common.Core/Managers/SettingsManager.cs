namespace BELDEREN.Common.Core.Managers
{
    /// <summary>
    /// The user's session and language settings, kept for the life of the process.
    /// </summary>
    public static class SettingsManager
    {
        #region Properties
        /// <summary>
        /// The access token sent with every service call.
        /// </summary>
        public static string Token { get; set; }

        /// <summary>
        /// The identity token of the sign-in, sent as the hint when signing out.
        /// </summary>
        public static string IdentityToken { get; set; }

        public static string UserName { get; set; }

        /// <summary>
        /// The file token (or path) of the user's photo.
        /// </summary>
        public static string UserPhoto { get; set; }

        /// <summary>
        /// True from sign-in until the first agenda load; while true the agenda skips its cache.
        /// </summary>
        public static bool SessionFirstTime { get; set; }

        /// <summary>
        /// The language sent to the services (Accept-Language).
        /// </summary>
        public static string Language { get; } = "en";

        /// <summary>
        /// The two-letter code that names the language files.
        /// </summary>
        public static string LanguageTwoLetter { get; } = "en";
        #endregion
    }
}
