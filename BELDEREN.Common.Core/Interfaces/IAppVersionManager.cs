namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// The installed app's version, provided by the platform.
    /// </summary>
    public interface IAppVersionManager
    {
        /// <summary>
        /// The version name of the installed app, e.g. "1.0".
        /// </summary>
        string GetAppVersion();
    }
}
