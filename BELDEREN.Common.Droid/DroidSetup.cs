using Android.App;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Services;
using GalaSoft.MvvmLight.Ioc;
using Stubs.Health;

namespace BELDEREN.Common.Droid
{
    /// <summary>
    /// The library's registrations of the platform services.
    /// </summary>
    public static class DroidSetup
    {
        #region Methods
        /// <summary>
        /// Registers the Android navigation, dialog, fingerprint, app version and health services; run it
        /// once from the app's Application, after ViewModelLocator.Setup and before the app's
        /// App.Setup. Returns the navigation service for the app to configure its page keys.
        /// </summary>
        public static NavigationService Register(Application application)
        {
            var navigationService = new NavigationService(application);

            SimpleIoc.Default.Register<INavigationService>(() => navigationService);
            SimpleIoc.Default.Register<IDialogService>(() => new DialogService(navigationService));
            SimpleIoc.Default.Register<IFingerprintService, FingerprintService>();
            SimpleIoc.Default.Register<IAppVersionManager, AppVersionManager>();
            SimpleIoc.Default.Register<IHealthService, DeviceHealthService>();

            return navigationService;
        }
        #endregion
    }
}
