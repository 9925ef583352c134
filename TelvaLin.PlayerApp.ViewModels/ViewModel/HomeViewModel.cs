/*
 * Fills the home screen. LoadData sets the greeting, the user's photo and a start date six days
 * back, and starts a notification check without waiting for it. LoadDataAsync fetches intensity
 * and wellbeing statistics and lays them onto seven daily points, X 0 to 6, from six days ago to
 * today, matched by calendar day. A series is kept only when one of its points is above zero, so
 * each list can hold fewer series than were built. The commands open the communication center,
 * profile, training and wellbeing pages, the last two in a new navigation stack.
 */
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Core.Interfaces;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// HomeViewModel
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        readonly IPlayerDataService dataServicePlayer;

        #region Properties

        /// <summary>
        /// UserPhoto
        /// </summary>
        string userPhoto;
        public string UserPhoto
        {
            get => userPhoto;
            set => Set(() => UserPhoto, ref userPhoto, value);
        }

        /// <summary>
        /// SalutationMessage
        /// </summary>
        string salutationMessage;
        public string SalutationMessage
        {
            get => salutationMessage;
            set => Set(() => SalutationMessage, ref salutationMessage, value);
        }

        /// <summary>
        /// HasUserNotifications
        /// </summary>
        bool hasUserNotifications;
        public bool HasUserNotifications
        {
            get => hasUserNotifications;
            set => Set(() => HasUserNotifications, ref hasUserNotifications, value);
        }

        /// <summary>
        /// IntensityStatistics
        /// </summary>
        public IList<IList<DashboardEntry>> IntensityStatistics { get; set; }

        /// <summary>
        /// WellbeingStatistics
        /// </summary>
        public IList<IList<DashboardEntry>> WellbeingStatistics { get; set; }

        /// <summary>
        /// StartDateTime
        /// </summary>
        DateTime startDateTime;

        /// <summary>
        /// StartDateString
        /// </summary>
        public string StartDateString { get; private set; }
        #endregion


        #region Commands

        /// <summary>
        /// GoToCommunicationCenterCommand
        /// </summary>
        RelayCommand goToCommunicationCenterCommand;

        /// <summary>
        /// GoToProfileViewCommand
        /// </summary>
        RelayCommand goToProfileViewCommand;

        /// <summary>
        /// GoToTrainingViewCommand
        /// </summary>
        RelayCommand goToTrainingViewCommand;

        /// <summary>
        /// GoToWellbeingViewCommand
        /// </summary>
        RelayCommand goToWellbeingViewCommand;

        #endregion

        /// <summary>
        /// Home ViewModel Constructor
        /// </summary>
        public HomeViewModel(IPlayerDataService dataServicePlayer,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
            // The two series lists are created once here and later cleared and refilled in place;
            // these auto-properties raise no change notification when they are reassigned.
            IntensityStatistics = new List<IList<DashboardEntry>>();
            WellbeingStatistics = new List<IList<DashboardEntry>>();
        }

        #region Load Data

        /// <summary>
        /// LoadData
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            // Includes the current time of day; GetBasicEntriesList uses this value as point 0, so
            // LoadData must run before LoadDataAsync for the first point to be six days back.
            startDateTime = DateTime.Now.AddDays(-6);
            // Abbreviated weekday followed by day/month, in the current culture.
            StartDateString = startDateTime.ToString("ddd dd/MM");
            // Without a stored photo token the photo is an empty string, not null.
            UserPhoto = !string.IsNullOrWhiteSpace(SettingsManager.UserPhoto) ? dataServicePlayer.GetFileFromToken(SettingsManager.UserPhoto) : string.Empty;
            // The salutation template gets the stored user name as {0}.
            SalutationMessage = string.Format(languageManager.Language.TxtLabel.SalutationMessage, SettingsManager.UserName);
            // Not awaited, so HasUserNotifications may change after LoadData has returned.
            GetAndSaveUserInfo();
        }

        #endregion

        #region Load Data Methods

        /// <summary>
        /// LoadDataAsync
        /// </summary>
        public override async Task LoadDataAsync()
        {
            IsLoading = true;

            // Clearing first means a failed fetch leaves a series list empty instead of showing
            // the previous data.
            IntensityStatistics.Clear();
            WellbeingStatistics.Clear();

            var intensityResults = await dataServicePlayer.GetDashboardIntensityStatistics();
            // The checks run left to right so that no member of a null response is read; any
            // failure skips the intensity chart and moves on to wellbeing.
            if (intensityResults != null && intensityResults.Data != null && intensityResults.Data.Result != null && CheckServiceResponse(intensityResults.Data))
            {
                if (intensityResults.WasSuccessful && intensityResults.Data.Success)
                {
                    IList<IntensityStatistic> intensityStatistics = intensityResults.Data.Result;

                    // Two separate point lists are needed because one series holds the player's
                    // own rating and the other the expected value for the same days.
                    IList<DashboardEntry> expectedIntensityEntries = GetBasicEntriesList();
                    IList<DashboardEntry> selfEvaluationIntensityEntries = GetBasicEntriesList();

                    for (int i = 0; i < expectedIntensityEntries.Count; i++)
                    {
                        DashboardEntry expectedIntensityDashboardEntry = expectedIntensityEntries[i];
                        DashboardEntry selfEvaluationDashboardEntry = selfEvaluationIntensityEntries[i];

                        // Every statistic is compared with every day: several statistics on one
                        // day leave the values of the last one, and statistics outside the seven
                        // days are ignored.
                        foreach (IntensityStatistic intensityStatistic in intensityStatistics)
                        {
                            if (expectedIntensityDashboardEntry.Date.Year == intensityStatistic.Date.Year
                                && expectedIntensityDashboardEntry.Date.Month == intensityStatistic.Date.Month
                                && expectedIntensityDashboardEntry.Date.Day == intensityStatistic.Date.Day)
                            {
                                // A null value becomes 0, which the checks below treat as no data.
                                selfEvaluationDashboardEntry.Y = (float)intensityStatistic.AutoEvalIntensity.GetValueOrDefault();
                                expectedIntensityDashboardEntry.Y = (float)intensityStatistic.ExpectedIntensity.GetValueOrDefault();
                            }
                        }
                    }

                    // Self-evaluation is added first, so when both series have data it is at index
                    // 0 and the expected series at index 1; if only one has data, it sits alone at
                    // index 0.
                    bool addSelfEvaluationIntensityEntries = selfEvaluationIntensityEntries.Where(entry => entry.Y > 0).Any();
                    if (addSelfEvaluationIntensityEntries)
                    {
                        IntensityStatistics.Add(selfEvaluationIntensityEntries);
                    }

                    bool addExpectedIntensityEntries = expectedIntensityEntries.Where(entry => entry.Y > 0).Any();
                    if (addExpectedIntensityEntries)
                    {
                        IntensityStatistics.Add(expectedIntensityEntries);
                    }
                }
            }

            var wellbeingResults = await dataServicePlayer.GetDashboardWellbeingStatistics();
            // Same checks as for the intensity fetch; a failure leaves WellbeingStatistics empty.
            if (wellbeingResults != null && wellbeingResults.Data != null && wellbeingResults.Data.Result != null && CheckServiceResponse(wellbeingResults.Data))
            {
                if (wellbeingResults.WasSuccessful && wellbeingResults.Data.Success)
                {
                    IList<WellbeingStatistic> wellbeingStatistics = wellbeingResults.Data.Result;
                    // A single series of seven points, filled the same way as the intensity ones.
                    IList<DashboardEntry> dashboardEntries = GetBasicEntriesList();
                    foreach (DashboardEntry dashboardEntry in dashboardEntries)
                    {
                        foreach (WellbeingStatistic wellbeingStatistic in wellbeingStatistics)
                        {
                            if (dashboardEntry.Date.Year == wellbeingStatistic.Date.Year
                                && dashboardEntry.Date.Month == wellbeingStatistic.Date.Month
                                && dashboardEntry.Date.Day == wellbeingStatistic.Date.Day)
                            {
                                // Null becomes 0, and when one day has several statistics the last
                                // one wins.
                                dashboardEntry.Y = (float)wellbeingStatistic.Value.GetValueOrDefault();
                            }
                        }
                    }

                    // Kept only when some day is above zero, so a week of only zero or negative
                    // values shows no series.
                    bool addWellbeingEntries = dashboardEntries.Where(entry => entry.Y > 0).Any();
                    if (addWellbeingEntries)
                    {
                        WellbeingStatistics.Add(dashboardEntries);
                    }
                }
            }

            // Lowered only after both fetches have been awaited, one after the other.
            IsLoading = false;
        }

        /// <summary>
        /// GetAndSaveUserInfo
        /// </summary>
        async void GetAndSaveUserInfo()
        {
            // Without a token no request is made, and HasUserNotifications keeps its current
            // value.
            if (!string.IsNullOrWhiteSpace(SettingsManager.Token))
            {
                var result = await dataService.GetInfoAsync();
                if (result != null && result.Data != null && CheckServiceResponse(result.Data))
                {
                    // Only WasSuccessful is checked here, not the payload's success flag.
                    if (result.WasSuccessful)
                    {
                        // A count of 0 or less gives false.
                        HasUserNotifications = result.Data.Result.NotificationCount > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Builds seven new points on each call, so the returned lists can be filled independently.
        /// Point 0 takes startDateTime, and the other points read the clock at call time, one day
        /// apart.
        /// </summary>
        IList<DashboardEntry> GetBasicEntriesList()
        {
            return new List<DashboardEntry>()
            {
                new DashboardEntry()
                {
                    Date = startDateTime,
                    X = 0,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now.AddDays(-5),
                    X = 1,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now.AddDays(-4),
                    X = 2,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now.AddDays(-3),
                    X = 3,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now.AddDays(-2),
                    X = 4,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now.AddDays(-1),
                    X = 5,
                },
                new DashboardEntry()
                {
                    Date = DateTime.Now,
                    X = 6,
                },
            };
        }

        #endregion


        /// <summary>
        /// GoToCommunicationCenterView Relay Command
        /// </summary>
        public RelayCommand GoToCommunicationCenterCommand() => goToCommunicationCenterCommand ??
          (goToCommunicationCenterCommand = new RelayCommand(() => navigationService.NavigateTo("CommunicationCenterView")));

        /// <summary>
        /// GoToProfileView Relay Command
        /// </summary>
        public RelayCommand GoToProfileViewCommand() => goToProfileViewCommand ??
          (goToProfileViewCommand = new RelayCommand(() => navigationService.NavigateTo("ProfileView")));

        /// <summary>
        /// Main ViewModel GoToTrainingView Relay Command
        /// </summary>
        public RelayCommand GoToTrainingViewCommand => goToTrainingViewCommand ??
          (goToTrainingViewCommand = new RelayCommand(() => navigationService.NavigateTo("TrainingSessionView", NavigationStackModeEnum.NewStack)));


        /// <summary>
        /// GoToWellbeingView Relay Command
        /// </summary>
        public RelayCommand GoToWellbeingViewCommand => goToWellbeingViewCommand ??
          (goToWellbeingViewCommand = new RelayCommand(() => navigationService.NavigateTo("WellBeingView", NavigationStackModeEnum.NewStack)));
    }
}
