/*
 * The page tells the user which health platform the app is connected to, and it can open that
 * platform's settings. LoadData picks the localized Google Fit name on Android and the HealthKit
 * name on every other platform. It puts that name into the localized ConnectedToApp template, and
 * the view binds to the result. The command only hands off to the health service.
 */
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.PlayerApp.Data.Domain;
using Xamarin.Essentials;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class ConnectedToAppViewModel : BaseViewModel
    {

        #region Private Members

        private readonly LanguageManager<PlayerLanguage> languageManagerPlayer;
        private readonly IHealthService healthService;

        #endregion

        #region Public Properties

        /// <summary>
        /// The value is filled only by LoadData, so it stays null until the page has loaded.
        /// </summary>
        public string ConnectedToApp { get => connectedToApp; set => Set(() => ConnectedToApp, ref connectedToApp, value); }

        #endregion

        #region Constructors

        public ConnectedToAppViewModel(IHealthService healthService, LanguageManager<PlayerLanguage> languageManagerPlayer, INavigationService navigationService, 
            SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, 
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.languageManagerPlayer = languageManagerPlayer;
            this.healthService = healthService;
        }

        #endregion

        #region Commands

        private string connectedToApp;
        private RelayCommand manageConnectionCommand;

        #endregion

        #region ViewModelBase implementation

        public override void LoadData()
        {
            string platform;
            // Only Android is tested, so iOS and any other platform get the HealthKit text.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                platform = languageManagerPlayer.Language.HealthConnect.GoogleFit;
            }
            else
            {
                platform = languageManagerPlayer.Language.HealthConnect.HealthKit;
            }

            // The platform name fills the {0} slot of the template; for example, a template of
            // "Connected to {0}" on Android yields "Connected to " followed by the Google Fit
            // text.
            ConnectedToApp = string.Format(languageManagerPlayer.Language.HealthConnect.ConnectedToApp, platform);
        }

        public RelayCommand ManageConnectionCommand
        {
            get
            {
                if (manageConnectionCommand == null)
                {
                    // The command is created on first access and cached; each execution asks the
                    // health service to open its settings and does not change this view model.
                    manageConnectionCommand = new RelayCommand(() =>
                    {
                        healthService.OpenSettings();
                    });
                }
                return manageConnectionCommand;
            }
        }
        #endregion
    }
}
