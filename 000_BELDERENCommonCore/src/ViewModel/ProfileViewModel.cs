using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared profile screen model; each app registers its own subclass.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        #region Variables
        protected readonly IHealthService healthService;
        protected readonly IFingerprintService fingerprintService;
        protected readonly IAppVersionManager appVersionManager;
        protected readonly AppConfiguration appConfiguration;
        #endregion

        #region Constructors
        public ProfileViewModel(IHealthService healthService,
                                INavigationService navigationService,
                                SubscriptionsManager subscriptionsManager,
                                IDataService dataService,
                                IDialogService dialogService,
                                LanguageManager<Language> languageManager,
                                IFingerprintService fingerprintService,
                                IAppVersionManager appVersionManager,
                                AppConfiguration appConfiguration)
            : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.healthService = healthService;
            this.fingerprintService = fingerprintService;
            this.appVersionManager = appVersionManager;
            this.appConfiguration = appConfiguration;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The local logout: forgets the stored tokens and user data. Subclasses end the
        /// provider's session first and then call it.
        /// </summary>
        protected virtual void Logout()
        {
            SettingsManager.Token = null;
            SettingsManager.IdentityToken = null;
            SettingsManager.UserName = null;
            SettingsManager.UserPhoto = null;
        }
        #endregion
    }
}
