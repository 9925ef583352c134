/*
 * Shows the last step of connecting a health platform. LoadData formats the confirmation text with
 * the platform name, using the Google Fit label on Android and the HealthKit label elsewhere.
 * CloseCommand leaves the flow by opening the connections page.
 */
using TelvaLin.PlayerApp.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using Xamarin.Essentials;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// HealthConnect StepTwo ViewModel
    /// </summary>
    public class HealthConnectStepTwoViewModel : BaseViewModel
    {
        readonly LanguageManager<PlayerLanguage> languageManagerPlayer;

        /// <summary>
        /// HealthConnectStepTwoViewModel Constructor
        /// </summary>
        public HealthConnectStepTwoViewModel(LanguageManager<PlayerLanguage> languageManagerPlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.languageManagerPlayer = languageManagerPlayer;
        }

        #region Properties

        /// <summary>
        /// IsNowConnectedToApp
        /// </summary>
        string isNowConnectedToApp;
        public string IsNowConnectedToApp
        {
            get => isNowConnectedToApp;
            set => Set(() => IsNowConnectedToApp, ref isNowConnectedToApp, value);
        }
        #endregion

        #region Load Data Methods
        /// <summary>
        /// LoadData
        /// </summary>
        public override void LoadData()
        {
            // The platform is chosen as in step one; the template gets the name as {0} and may use
            // no other placeholder.
            string platformStr = DeviceInfo.Platform == DevicePlatform.Android ? languageManagerPlayer.Language.HealthConnect.GoogleFit : languageManagerPlayer.Language.HealthConnect.HealthKit;
            IsNowConnectedToApp = string.Format(languageManagerPlayer.Language.HealthConnect.IsNowConnectedToApp, platformStr);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Opens the connections page by name instead of calling GoBack; created on first read of
        /// CloseCommand and reused afterwards.
        /// </summary>
        RelayCommand closeCommand;

        /// <summary>
        /// CloseCommand
        /// </summary>
        public RelayCommand CloseCommand => closeCommand ?? (closeCommand = new RelayCommand(() => navigationService.NavigateTo("ManageConnectionsView")));

        #endregion
    }
}
