/*
 * This login replaces the shared login with an OpenID Connect flow. The constructor builds client
 * options through SetupForBraraDor. The coach login command runs the OidcClient login and stores
 * both tokens in SettingsManager. It then fetches the user's first name and photo token and opens
 * the home view as the new navigation root.
 */
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using IdentityModel.OidcClient;
using GalaSoft.MvvmLight.Command;
using TelvaLin.PlayerApp.ViewModels.Extensions;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class BraraDorLoginViewModel : LoginViewModel
    {
        public BraraDorLoginViewModel(AppConfiguration appConfiguration, IFingerprintService fingerprintService, 
            INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, 
            IDialogService dialogService, LanguageManager<Language> languageManager) : base(appConfiguration, fingerprintService, navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            ClientOptions = new OidcClientOptions().SetupForBraraDor();
        }


        #region Public Properties

        public OidcClientOptions ClientOptions { get => clientOptions; set => Set(() => ClientOptions, ref clientOptions, value); }

        #endregion

        #region Commands
        
        private OidcClientOptions clientOptions;

        private RelayCommand coachLoginAppCommand;
        public RelayCommand CoachLoginAppCommand
        {
            get
            {
                // The command is created on first access and cached, so every later read returns
                // the same instance.
                return coachLoginAppCommand ?? (coachLoginAppCommand = new RelayCommand(async () =>
                {
                    // The flag is set before the connectivity check, so even an attempt that fails
                    // marks the next load as a first session; AgendaViewModel resets its events on
                    // that flag.
                    SettingsManager.SessionFirstTime = true;
                    if (!IsConnected)
                    {
                        ShowConnectivityAndServerErrorMessage();
                        return;
                    }

                    IsLoading = true;

                    // A new client is built from the current ClientOptions on each tap, so a
                    // replaced options object takes effect on the next login.
                    OidcClient client = new OidcClient(ClientOptions);
                    LoginResult resultLogin;
                    try
                    {
                        resultLogin = await client.LoginAsync();
                    }
                    catch (System.Exception)
                    {
                        // Offline, or the provider fails: the user stays on this page, as after a
                        // login error.
                        IsLoading = false;
                        return;
                    }

                    // A result with no error but a blank access token is treated like a failure:
                    // nothing is stored and the page stays open.
                    if (!resultLogin.IsError && !string.IsNullOrWhiteSpace(resultLogin.AccessToken))
                    {
                        // store received access_token and token_identity
                        SettingsManager.IdentityToken = resultLogin.IdentityToken;
                        SettingsManager.Token = resultLogin.AccessToken;

                        // get logged user info (avatar & name)
                        ServiceResponse<ServiceResultOfUserInfo> resultUserInfo = await dataService.GetInfoAsync();
                        // When the user info call fails, the stored name and photo keep their
                        // earlier values, but the user still reaches the home view.
                        if (resultUserInfo != null && resultUserInfo.WasSuccessful && resultUserInfo.Data != null && CheckServiceResponse(resultUserInfo.Data))
                        {
                            SettingsManager.UserName = resultUserInfo.Data.Result.FirstName;
                            SettingsManager.UserPhoto = resultUserInfo.Data.Result.Photo?.Token;
                        }

                        // Root mode makes home the base of the stack, so the login page is not
                        // left behind it.
                        navigationService.NavigateTo("HomeView", NavigationStackModeEnum.Root);
                    }

                    // Reached on both the success and the failure path after a completed login
                    // call, so the loading state always ends here.
                    IsLoading = false;
                }));
            }
        }

        #endregion
    }
}
