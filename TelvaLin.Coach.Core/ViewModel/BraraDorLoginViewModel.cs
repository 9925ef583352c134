/*
 * Login screen logic that App.Setup registers in place of the base LoginViewModel. The command
 * runs an OpenID Connect login through IdentityModel.OidcClient, saves the returned tokens in
 * SettingsManager and loads the user's name and photo. It then opens HomeView on a new navigation
 * stack. It also sets SessionFirstTime, which makes the agenda skip its cache on the next load.
 */
using GalaSoft.MvvmLight.Command;
using IdentityModel;
using IdentityModel.OidcClient;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using TelvaLin.Coach.Core.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Services;
using BELDEREN.Common.Core.ViewModel;
using System;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class BraraDorLoginViewModel : LoginViewModel
    {
        #region Variables
        /// <summary>
        /// Created on first use of CoachLoginAppCommand and reused afterwards.
        /// </summary>
        private RelayCommand coachLoginAppCommand;
        #endregion

        #region Properties
        private OidcClientOptions clientOptions;
        public OidcClientOptions ClientOptions
        {
            get { return clientOptions; }
            set
            {
                Set(() => ClientOptions, ref clientOptions, value);
            }
        }


        #endregion

        #region Constructors
        public BraraDorLoginViewModel(
                                      AppConfiguration appConfiguration,
                                      IFingerprintService fingerprintService,
                                      INavigationService navigationService,
                                      SubscriptionsManager subscriptionsManager,
                                      IDataService dataService,
                                      IDialogService dialogService,
                                      LanguageManager<Language> languageManager)
                : base(
                      appConfiguration,
                      fingerprintService,
                      navigationService,
                      subscriptionsManager,
                      dataService,
                      dialogService,
                      languageManager
                      )
        {
            // The options are built once, when the view model is created, and every login attempt
            // uses them.
            ClientOptions = new OidcClientOptions().SetupForBraraDor();


        }
        #endregion

        #region Commands
        public RelayCommand CoachLoginAppCommand
        {
            get
            {
                return coachLoginAppCommand ?? (coachLoginAppCommand = new RelayCommand(async () =>
                {

                    // The flag is set before the connectivity check, so even an attempt that stops
                    // there marks the session as new.
                    SettingsManager.SessionFirstTime = true;
                    if (!IsConnected)
                    {
                        ShowConnectivityAndServerErrorMessage();
                        return;
                    }
                    IsLoading = true;

                    // Each attempt builds a new OidcClient from the current ClientOptions.
                    var client = new OidcClient(ClientOptions);
                    LoginResult resultLogin;
                    try
                    {
                        resultLogin = await client.LoginAsync();
                    }
                    catch (Exception)
                    {
                        // Offline, or the provider fails: the view stays on the login screen, as
                        // after a login error.
                        IsLoading = false;
                        return;
                    }
                    // Login counts as successful only without an error and with a non-blank access
                    // token; otherwise the command just clears IsLoading and stays on the login
                    // screen.
                    if (!resultLogin.IsError &&
                        !string.IsNullOrWhiteSpace(resultLogin.AccessToken))
                    {
                        // The identity and access tokens are saved before the user-info request
                        // that follows.
                        SettingsManager.IdentityToken = resultLogin.IdentityToken;
                        SettingsManager.Token = resultLogin.AccessToken;
                        var resultUserInfo = await dataService.GetInfoAsync();
                        // The name and photo token are stored only when the user-info response
                        // passes every check, but navigation to HomeView happens either way.
                        if (resultUserInfo != null &&
                            resultUserInfo.WasSuccessful &&
                            resultUserInfo.Data != null
                            && CheckServiceResponse(resultUserInfo.Data))
                        {
                            SettingsManager.UserName = resultUserInfo.Data.Result.FirstName;
                            SettingsManager.UserPhoto = resultUserInfo.Data.Result.Photo?.Token;
                        }
                        // NavigationStackModeEnum.New opens HomeView as a new navigation stack.
                        navigationService.NavigateTo("HomeView", BELDEREN.Common.Core.Enums.NavigationStackModeEnum.New);
                    }
                    IsLoading = false;
                }));
            }
        }
        #endregion
    }

}
