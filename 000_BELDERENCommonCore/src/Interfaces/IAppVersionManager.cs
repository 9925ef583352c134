namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// The installed app's version, provided by the platform.
    /// </summary>
    public interface IAppVersionManager
    {
    }
}
