/*
 * Shows when health data was last sent to the server and lets the user send new readings.
 * LoadDataAsync asks the player data service for the last update and fills AlreadyUpdated,
 * LastUpdateHealthDate and the display label from the reply. HealthSyncCommand first asks for
 * health access. It then reads readings from the health service, posts them through the player
 * data service and calls LoadDataAsync again so the label shows the new upload. Both paths share
 * IsLoading, and each clears it at its end.
 */
namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    using GalaSoft.MvvmLight.Command;
    using TelvaLin.PlayerApp.Core.Interfaces;
    using TelvaLin.PlayerApp.Data.Models.ResponseModels;
    using BELDEREN.Common.Core.Data.Domain.Health;
    using BELDEREN.Common.Core.Enums;
    using BELDEREN.Common.Core.Interfaces;
    using BELDEREN.Common.Core.Managers;
    using TelvaLin.PlayerApp.Data.Domain;
    using BELDEREN.Common.Core.ViewModel;
    using System;

    public class ManageConnectionsViewModel : BaseViewModel
    {
        private readonly LanguageManager<PlayerLanguage> languageManagerPlayer;
        private readonly IPlayerDataService dataServicePlayer;
        private readonly IHealthService healthService;

        public bool AlreadyUpdated
        {
            get => alreadyUpdated;
            set => Set(() => AlreadyUpdated, ref alreadyUpdated, value);
        }

        public DateTime? LastUpdateHealthDate
        {
            get => lastUpdateHealthDate;
            set => Set(() => LastUpdateHealthDate, ref lastUpdateHealthDate, value);
        }

        public string LastUpdateHealthLabel
        {
            get => lastUpdateHealthLabel;
            set => Set(() => LastUpdateHealthLabel, ref lastUpdateHealthLabel, value);
        }

        private bool alreadyUpdated = false;
        private DateTime? lastUpdateHealthDate;
        private string lastUpdateHealthLabel;

        public ManageConnectionsViewModel(IHealthService healthService, IPlayerDataService dataServicePlayer, LanguageManager<PlayerLanguage> languageManagerPlayer,
            INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService,
            LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.languageManagerPlayer = languageManagerPlayer;
            this.dataServicePlayer = dataServicePlayer;
            this.healthService = healthService;
        }

        public override async System.Threading.Tasks.Task LoadDataAsync()
        {
            IsLoading = true;

            var response = await dataServicePlayer.GetLastUpdateHealthAsync();

            // Only a successful response that carries a result updates the two fields. Otherwise
            // an error dialog is shown and the fields keep their earlier values, and the label
            // below is still rebuilt from them.
            if(response != null && response.Data.Result != null && response.WasSuccessful)
            {
                AlreadyUpdated = response.Data.Result.AlreadyUpdated;
                // SpecifyKind only tags the server value as UTC without shifting its clock time,
                // so the label below shows that time as stored, not converted to local time.
                LastUpdateHealthDate = DateTime.SpecifyKind(response.Data.Result.LastUpdateDate, DateTimeKind.Utc);
            }
            else
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }

            // The date part reads "N/A" unless the server reported an earlier update and a date is
            // present. Otherwise it is day-month-year followed by a 24-hour time.
            LastUpdateHealthLabel = string.Format(languageManagerPlayer.Language.HealthConnect.LastUpdate, AlreadyUpdated && LastUpdateHealthDate.HasValue ?
                LastUpdateHealthDate.Value.ToString("dd-MM-yyyy HH:mm") : "N/A");

            IsLoading = false;
        }


        public void NavigateBack()
        {
            navigationService.MultipleGoBack("ProfileView");
        }

        private RelayCommand healthSyncCommand;
        /// <summary>
        /// Built on first read and cached, so every binding gets the same command instance. The
        /// async lambda is not awaited by the command, so control returns to the UI while the sync
        /// runs.
        /// </summary>
        public RelayCommand HealthSyncCommand => healthSyncCommand ?? (healthSyncCommand = new RelayCommand(async () =>
        {
            // If access is refused, nothing happens and IsLoading is left untouched.
            if (await healthService.RequestConnectAndPermissions())
            {
                IsLoading = true;
                // The window starts at the later of the last update and seven days ago. A last
                // update two days ago starts there, while no date or one ten days old starts seven
                // days back, so at most a week of readings is sent.
                var startDate = LastUpdateHealthDate.HasValue && LastUpdateHealthDate.Value > DateTime.UtcNow.AddDays(-7) ? LastUpdateHealthDate.Value : DateTime.UtcNow.AddDays(-7);
                UpdateHealth updateHealth = await healthService.HealthSync(startDate, DateTime.UtcNow);
                var response = await dataServicePlayer.CreateHealthAsync(updateHealth);

                if (response != null && response.WasSuccessful)
                {
                    dialogService.ShowSuccess(languageManager.Language.Title.Success, languageManager.Language.Msg.DataSubmitted,
                            languageManager.Language.BtnLabel.Ok);

                    // Reloads the status so the label shows the new update time. That method also
                    // sets IsLoading false, and the line below clears it again on both branches.
                    await LoadDataAsync();
                }
                else
                {
                    dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
                }
                IsLoading = false;
            }
        }));


        private RelayCommand manageConnectionCommand;
        public RelayCommand ManageConnectionCommand => manageConnectionCommand ?? (manageConnectionCommand = new RelayCommand(() =>
        {
            navigationService.NavigateTo("ConnectedToAppView", NavigationStackModeEnum.Normal);
        }));
    }
}
