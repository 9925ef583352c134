namespace BELDEREN.Common.Core.Services
{
    /// <summary>
    /// Where an app's services live and how it signs its calls; each app registers its own.
    /// </summary>
    public class AppConfiguration
    {
        #region Properties
        public string OrchestratorUrl { get; set; }

        /// <summary>
        /// The services' base address, without a trailing slash.
        /// </summary>
        public string ServiceBaseUrl { get; set; }

        public bool HasSubscriptions { get; set; }

        /// <summary>
        /// The account kind that names the shared endpoints, e.g. "Coach" or "Player".
        /// </summary>
        public string AccountModifier { get; set; }

        /// <summary>
        /// Put before the token in the Authorization header, e.g. "Bearer " (with its space).
        /// </summary>
        public string TokenType { get; set; }

        public bool HasFingerprint { get; set; }

        public bool UsesHealthKit { get; set; }
        #endregion
    }
}
