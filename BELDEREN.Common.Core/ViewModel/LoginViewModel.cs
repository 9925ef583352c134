/*
 * A login screen model that adds only two dependencies to the shared base. It keeps the app
 * configuration and the fingerprint service for its subclasses and hands the navigation,
 * subscription, data, dialog and language services to BaseViewModel unchanged. It defines no
 * commands and no data loading of its own.
 */
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared login screen model; each app registers its own subclass that signs in.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        #region Variables
        protected readonly AppConfiguration appConfiguration;
        protected readonly IFingerprintService fingerprintService;
        #endregion

        #region Constructors
        /// <summary>
        /// SimpleIoc builds it through this constructor and resolves each parameter from its
        /// registrations, so every parameter type must be registered before the first Get.
        /// </summary>
        public LoginViewModel(AppConfiguration appConfiguration,
                              IFingerprintService fingerprintService,
                              INavigationService navigationService,
                              SubscriptionsManager subscriptionsManager,
                              IDataService dataService,
                              IDialogService dialogService,
                              LanguageManager<Language> languageManager)
            : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.appConfiguration = appConfiguration;
            this.fingerprintService = fingerprintService;
        }
        #endregion
    }
}
