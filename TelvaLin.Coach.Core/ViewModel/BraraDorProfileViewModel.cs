/*
 * Coach profile screen whose logout first ends the session at the identity provider through
 * OidcClient, using the options built in the constructor, and then hands over to the shared
 * profile logout. The options live in a notifying property that each logout reads when it creates
 * its client.
 */
using GalaSoft.MvvmLight.Command;
using IdentityModel.OidcClient;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Core.Extensions;
using System;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class BraraDorProfileViewModel : ProfileViewModel
    {
        private OidcClientOptions clientOptions;
        public OidcClientOptions ClientOptions
        {
            get { return clientOptions; }
            set
            {
                // Set raises a change notification only when the new options differ from the
                // stored ones.
                Set(() => ClientOptions, ref clientOptions, value);
            }
        }

        public BraraDorProfileViewModel(
            IHealthService healthService,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager,
            IFingerprintService fingerprintService,
            IAppVersionManager appVersionManager,
            BELDEREN.Common.Core.Services.AppConfiguration appConfiguration
            )
            : base(
                  healthService,
                  navigationService,
                  subscriptionsManager,
                  dataService,
                  dialogService,
                  languageManager,
                  fingerprintService,
                  appVersionManager,
                  appConfiguration
                  )
        {
            // Uses the same SetupForBraraDor extension as the login screen, so logout reaches the
            // provider that signed the user in.
            ClientOptions = new OidcClientOptions().SetupForBraraDor();

        }

        /// <summary>
        /// Ends the identity-provider session using the stored identity token as a hint, then runs
        /// the shared local logout, also when the provider logout fails.
        /// </summary>
        protected override async void Logout()
        {
            // A new client is built on every logout, so options replaced after construction take
            // effect on the next call.
            var client = new OidcClient(ClientOptions);
            try
            {
                // Being async void, Logout returns to its caller at this await, and base.Logout
                // runs later when the provider call finishes.
                await client.LogoutAsync(new LogoutRequest() { IdTokenHint = SettingsManager.IdentityToken });
            }
            catch (Exception)
            {
                // Offline, or the provider fails: the user is still signed out here.
            }
            base.Logout();
        }
    }
}
