using System;
using System.Text;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace BELDEREN.Common.Core.ViewModel
{
    /// <summary>
    /// Shared profile screen model; each app registers its own subclass.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        #region Constants
        /// <summary>
        /// The identity provider's page for changing the account's password, under its authority.
        /// </summary>
        private const string ChangePasswordPath = "/account/changepassword";
        #endregion

        #region Variables
        protected readonly IHealthService healthService;
        protected readonly IFingerprintService fingerprintService;
        protected readonly IAppVersionManager appVersionManager;
        protected readonly AppConfiguration appConfiguration;

        private string salutationMessage;
        private string userProfilePhoto;
        private string appVersion;
        private string biometricLabel;
        private bool fingerprintOptionVisible;
        private bool connectionsOptionsVisibile;
        private bool documentsOptionsVisibile;

        private RelayCommand logoutCommand;
        private RelayCommand changePasswordCommand;
        private RelayCommand fingerprintConfigCommand;
        private RelayCommand connectionsCommand;
        private RelayCommand multimediaCommand;
        private RelayCommand closeCommand;
        #endregion

        #region Properties
        /// <summary>
        /// The greeting with the signed-in user's name.
        /// </summary>
        public string SalutationMessage
        {
            get => salutationMessage;
            set => Set(() => SalutationMessage, ref salutationMessage, value);
        }

        /// <summary>
        /// The download URL of the signed-in user's photo; empty when the user has none.
        /// </summary>
        public string UserProfilePhoto
        {
            get => userProfilePhoto;
            set => Set(() => UserProfilePhoto, ref userProfilePhoto, value);
        }

        /// <summary>
        /// The installed app's version, as shown to the user.
        /// </summary>
        public string AppVersion
        {
            get => appVersion;
            set => Set(() => AppVersion, ref appVersion, value);
        }

        /// <summary>
        /// The label of the fingerprint sign-in option.
        /// </summary>
        public string BiometricLabel
        {
            get => biometricLabel;
            set => Set(() => BiometricLabel, ref biometricLabel, value);
        }

        /// <summary>
        /// True in the apps configured with fingerprint sign-in.
        /// </summary>
        public bool FingerprintOptionVisible
        {
            get => fingerprintOptionVisible;
            set => Set(() => FingerprintOptionVisible, ref fingerprintOptionVisible, value);
        }

        /// <summary>
        /// True in the app that connects a health platform (the player app: players' health data
        /// is what it sends).
        /// </summary>
        public bool ConnectionsOptionsVisibile
        {
            get => connectionsOptionsVisibile;
            set => Set(() => ConnectionsOptionsVisibile, ref connectionsOptionsVisibile, value);
        }

        /// <summary>
        /// True in an app that has a documents (multimedia) screen; neither app has one, so it
        /// stays false.
        /// </summary>
        public bool DocumentsOptionsVisibile
        {
            get => documentsOptionsVisibile;
            set => Set(() => DocumentsOptionsVisibile, ref documentsOptionsVisibile, value);
        }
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

        #region Commands
        public RelayCommand LogoutCommand => logoutCommand ?? (logoutCommand = new RelayCommand(Logout));

        /// <summary>
        /// Opens the identity provider's change-password page in the browser.
        /// </summary>
        public RelayCommand ChangePasswordCommand => changePasswordCommand ?? (changePasswordCommand = new RelayCommand(async () =>
        {
            var authority = IdentityProviderAuthority();
            if (authority != null)
                await Browser.OpenAsync(authority + ChangePasswordPath);
        }));

        /// <summary>
        /// Opens the fingerprint sign-in settings; only reachable where the option is shown.
        /// </summary>
        public RelayCommand FingerprintConfigCommand => fingerprintConfigCommand ?? (fingerprintConfigCommand = new RelayCommand(() => navigationService.NavigateTo("FingerprintView")));

        /// <summary>
        /// Starts the health connection screens.
        /// </summary>
        public RelayCommand ConnectionsCommand => connectionsCommand ?? (connectionsCommand = new RelayCommand(() => navigationService.NavigateTo("HealthConnectStepOneView")));

        /// <summary>
        /// Opens the documents (multimedia) screen; only reachable where the option is shown.
        /// </summary>
        public RelayCommand MultimediaCommand => multimediaCommand ?? (multimediaCommand = new RelayCommand(() => navigationService.NavigateTo("MultimediaView")));

        public RelayCommand CloseCommand => closeCommand ?? (closeCommand = new RelayCommand(() => navigationService.GoBack()));
        #endregion

        #region Methods
        /// <summary>
        /// The greeting and photo of the signed-in user, the app's version and the options the
        /// app's configuration offers.
        /// </summary>
        public override Task LoadDataAsync()
        {
            SalutationMessage = string.Format(languageManager.Language.TxtLabel.SalutationMessage, SettingsManager.UserName);
            UserProfilePhoto = !string.IsNullOrWhiteSpace(SettingsManager.UserPhoto) ? dataService.GetFileFromToken(SettingsManager.UserPhoto) : string.Empty;
            AppVersion = string.Format(languageManager.Language.TxtLabel.AppVersion, appVersionManager.GetAppVersion());
            BiometricLabel = languageManager.Language.TxtLabel.BiometricLabel;
            FingerprintOptionVisible = appConfiguration.HasFingerprint;
            ConnectionsOptionsVisibile = appConfiguration.AccountModifier == "Player";
            return Task.CompletedTask;
        }

        /// <summary>
        /// The local logout: forgets the stored tokens and user data and opens the login screen on
        /// a new stack. Subclasses end the provider's session first and then call it.
        /// </summary>
        protected virtual void Logout()
        {
            SettingsManager.Token = null;
            SettingsManager.IdentityToken = null;
            SettingsManager.UserName = null;
            SettingsManager.UserPhoto = null;

            navigationService.NavigateTo("LoginView", NavigationStackModeEnum.New);
        }

        /// <summary>
        /// The authority the app signed in with: the issuer of the stored identity token (a JWT,
        /// whose issuer is the authority). Null when no identity token is stored.
        /// </summary>
        private static string IdentityProviderAuthority()
        {
            var parts = SettingsManager.IdentityToken?.Split('.');
            if (parts == null || parts.Length < 2)
                return null;

            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return claims.Value<string>("iss")?.TrimEnd('/');
        }
        #endregion
    }
}
