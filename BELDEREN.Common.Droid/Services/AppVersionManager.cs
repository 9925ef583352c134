using Android.App;
using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Droid.Services
{
    /// <summary>
    /// The installed app's version, as its manifest declares it (android:versionName).
    /// </summary>
    public class AppVersionManager : IAppVersionManager
    {
        public string GetAppVersion()
        {
            var context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
