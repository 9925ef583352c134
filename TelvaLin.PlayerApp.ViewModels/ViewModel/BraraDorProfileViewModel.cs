using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.ViewModels.Extensions;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using GalaSoft.MvvmLight.Command;
using IdentityModel.OidcClient;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// Profile view model that also ends the session at the OpenID Connect provider on logout.
    /// </summary>
    public class BraraDorProfileViewModel : ProfileViewModel
    {
        private OidcClientOptions clientOptions;

        public OidcClientOptions ClientOptions { get => clientOptions; set => Set(() => ClientOptions, ref clientOptions, value); }

        public BraraDorProfileViewModel(IPlayerDataService playerDataService, IHealthService healthService, INavigationService navigationService, 
            SubscriptionsManager subscriptionsManager, IDialogService dialogService, LanguageManager<Language> languageManager,
        IFingerprintService fingerprintService, IAppVersionManager appVersionManager, AppConfiguration appConfiguration) : base(healthService, navigationService, subscriptionsManager, playerDataService, dialogService, languageManager, fingerprintService, appVersionManager, appConfiguration)
        {
            ClientOptions = new OidcClientOptions().SetupForBraraDor();
        }

        /// <summary>
        /// The provider logout is awaited before the local logout, so the identity token is still
        /// stored when it is sent as the hint. The local logout runs even when the provider
        /// logout fails.
        /// </summary>
        protected override async void Logout()
        {
            OidcClient client = new OidcClient(ClientOptions);
            try
            {
                await client.LogoutAsync(new LogoutRequest { IdTokenHint = SettingsManager.IdentityToken });
            }
            catch (System.Exception)
            {
                // Offline, or the provider fails: the user is still signed out here.
            }

            base.Logout();
        }
    }
}
