/*
 * Drives the first step of connecting a health platform. LoadData fills the connect title and the
 * consent text from language templates with the platform's name: the Google Fit label on Android
 * and the HealthKit label on any other platform. ConnectCommand asks the health service for
 * connection and permissions. Only a granted request moves on to step two; a refusal or an
 * exception leaves the page open with no message.
 */
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using Xamarin.Essentials;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// HealthConnect StepOne ViewModel
    /// </summary>
    public class HealthConnectStepOneViewModel : BaseViewModel
    {
        readonly LanguageManager<PlayerLanguage> languageManagerPlayer;
        /// <summary>
        /// Performs the connection and permission request that decides whether the flow goes on.
        /// </summary>
        readonly IHealthService healthService;

        /// <summary>
        /// HealthConnectStepOneViewModel Constructor
        /// </summary>
        public HealthConnectStepOneViewModel(IHealthService healthService,
            LanguageManager<PlayerLanguage> languageManagerPlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.languageManagerPlayer = languageManagerPlayer;
            this.healthService = healthService;
        }

        #region Properties

        /// <summary>
        /// ConnectToApp
        /// </summary>
        string connectToApp;
        public string ConnectToApp
        {
            get => connectToApp;
            set => Set(() => ConnectToApp, ref connectToApp, value);
        }

        /// <summary>
        /// ConnectionConsentDescription
        /// </summary>
        string connectionConsentDescription;
        public string ConnectionConsentDescription
        {
            get => connectionConsentDescription;
            set => Set(() => ConnectionConsentDescription, ref connectionConsentDescription, value);
        }
        #endregion

        #region Load Data Methods
        /// <summary>
        /// LoadData
        /// </summary>
        public override void LoadData()
        {
            // The same name is passed as {0} to both templates below, so each template may use no
            // placeholder beyond {0}, or string.Format throws.
            string platformStr = DeviceInfo.Platform == DevicePlatform.Android ? languageManagerPlayer.Language.HealthConnect.GoogleFit : languageManagerPlayer.Language.HealthConnect.HealthKit;
            ConnectToApp = string.Format(languageManagerPlayer.Language.HealthConnect.ConnectToApp, platformStr);
            ConnectionConsentDescription = string.Format(languageManagerPlayer.Language.HealthConnect.ConnectionConsentDescription, platformStr);
        }

        #endregion

        /// <summary>
        /// async void so the command can start it without awaiting; a request that throws counts
        /// as refused.
        /// </summary>
        private async void Connect()
        {
            IsLoading = true;

            // Left unassigned until the request finishes; both the try and the catch set it before
            // it is read.
            bool success;
            try
            {
                success = await healthService.RequestConnectAndPermissions();
            }
            catch (Exception)
            {
                // E.g. the platform service is unavailable.
                success = false;
            }
            // A false result, whether refused or thrown, does nothing more than clear the busy
            // state below.
            if (success)
            {
                // Navigate to the next step (HealthConnect StepTwo)
                navigationService.NavigateTo("HealthConnectStepTwoView");
            }

            // Exceptions from the request are caught, so the busy state clears after both
            // outcomes.
            IsLoading = false;
        }

        #region Commands

        /// <summary>
        /// Created on first read of ConnectCommand and reused afterwards.
        /// </summary>
        RelayCommand connectCommand;

        /// <summary>
        /// ConnectCommand
        /// </summary>
        public RelayCommand ConnectCommand => connectCommand ?? (connectCommand = new RelayCommand(() => Connect()));

        #endregion
    }
}
