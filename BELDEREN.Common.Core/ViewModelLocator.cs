using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using GalaSoft.MvvmLight.Ioc;

namespace BELDEREN.Common.Core
{
    /// <summary>
    /// Resolves and registers view models and services through SimpleIoc.Default.
    /// </summary>
    public static class ViewModelLocator
    {
        #region Methods
        /// <summary>
        /// The registered instance of T (SimpleIoc keeps one instance per type).
        /// </summary>
        public static T Get<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// Registers T so that it is built from its constructor when first resolved.
        /// </summary>
        public static void Set<T>() where T : class
        {
            SimpleIoc.Default.Register<T>();
        }

        /// <summary>
        /// The shared registrations that do not depend on the platform: the four shared view
        /// models (an app's App.Setup replaces them with its own subclasses), the shared data
        /// service, the subscriptions manager and the shared language. Run it once at start,
        /// before the app's App.Setup; the platform library registers the platform services.
        /// </summary>
        public static void Setup()
        {
            SimpleIoc.Default.Register<SubscriptionsManager>();

            // The language file is picked from SettingsManager.LanguageTwoLetter when the factory
            // first runs.
            SimpleIoc.Default.Register(() => new LanguageManager<Language>("BELDEREN.Common.Core.Resources.Languages." + SettingsManager.LanguageTwoLetter + ".json"));

            // Built with the AppConfiguration that the app registers in its App.Setup.
            SimpleIoc.Default.Register<IDataService, DataService>();

            Set<LoginViewModel>();
            Set<ProfileViewModel>();
            Set<CommunicationCenterViewModel>();
            Set<SelectRecipientViewModel>();
        }
        #endregion
    }
}
