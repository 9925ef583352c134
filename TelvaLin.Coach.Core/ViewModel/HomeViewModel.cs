/*
 * Drives a home dashboard screen: greeting, date, user photo, notification flag, upcoming training
 * sessions and games, and per-team status groups. LoadData fills the user fields from settings and
 * starts a user-info request without waiting for it. LoadDataAsync formats today's date and then
 * loads training sessions and next games one after the other. Each loader calls the coach data
 * service and replaces its bound collection only when the response and its data pass every check,
 * so a failed call keeps what was shown before. Navigation goes through the base class navigation
 * service by view name.
 */
using GalaSoft.MvvmLight.Command;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Interfaces;
using System.ComponentModel;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using MonkeyCache;
using BELDEREN.Common.Core;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class HomeViewModel : BaseViewModel
    {
        #region Properties

        private string userPhoto;
        public string UserPhoto { get => userPhoto; set => Set(() => UserPhoto, ref userPhoto, value); }

        private string salutationMessage;
        public string SalutationMessage { get => salutationMessage; set => Set(() => SalutationMessage, ref salutationMessage, value); }

        private string todayDate;
        public string TodayDate { get => todayDate; set => Set(() => TodayDate, ref todayDate, value); }

        private bool hasUserNotifications = false;
        public bool HasUserNotifications { get => hasUserNotifications; set => Set(() => HasUserNotifications, ref hasUserNotifications, value); }

        private bool showPlayersAvailability = false;
        public bool ShowPlayersAvailability { get => showPlayersAvailability; set => Set(() => ShowPlayersAvailability, ref showPlayersAvailability, value); }

        private FastObservableCollection<TrainingSession> trainingSessionsCollection;
        public FastObservableCollection<TrainingSession> TrainingSessionsCollection { get => trainingSessionsCollection; set => Set(() => TrainingSessionsCollection, ref trainingSessionsCollection, value); }

        private FastObservableCollection<NextGame> nextGamesCollection;
        public FastObservableCollection<NextGame> NextGamesCollection { get => nextGamesCollection; set => Set(() => NextGamesCollection, ref nextGamesCollection, value); }

        private FastObservableCollection<Team> teamNamesCollection;
        public FastObservableCollection<Team> TeamNamesCollection { get => teamNamesCollection; set => Set(() => TeamNamesCollection, ref teamNamesCollection, value); }

        /// <summary>
        /// Each inner list holds the team statuses that share one Order value, with the lists in
        /// ascending Order; see LoadTeamStatusAsync.
        /// </summary>
        private FastObservableCollection<IList<TeamStatus>> teamStatusesCollection;
        public FastObservableCollection<IList<TeamStatus>> TeamStatusesCollection { get => teamStatusesCollection; set => Set(() => TeamStatusesCollection, ref teamStatusesCollection, value); }

        #endregion

        #region Fields

        private readonly ICoachDataService coachDataService;
        private readonly LanguageManager<CoachLanguage> coachLanguageManager;

        #endregion

        #region Constructor

        public HomeViewModel(ICoachDataService coachDataService, LanguageManager<CoachLanguage> coachLanguageManager, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager)
            : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.coachDataService = coachDataService;
            this.coachLanguageManager = coachLanguageManager;

            #region Collections Creation

            // The collections are created once here and later refilled in place through Reset, so
            // views bound to them keep the same instances, and the loaders rely on them being
            // non-null.
            TrainingSessionsCollection = new FastObservableCollection<TrainingSession>();
            NextGamesCollection = new FastObservableCollection<NextGame>();
            TeamNamesCollection = new FastObservableCollection<Team>();
            TeamStatusesCollection = new FastObservableCollection<IList<TeamStatus>>();

            #endregion
        }

        #endregion

        #region Methods

        public override async Task LoadDataAsync()
        {
            // IsLoading stays true across both awaits; the requests run one after the other, so
            // the next games are only requested once the training sessions have finished.
            IsLoading = true;
            // The current date is first formatted with the TRAINING_PLANS_DATE pattern, and that
            // text is then used as a composite format string whose {0} placeholder receives the
            // localized date separator.
            TodayDate = string.Format(DateTime.Now.ToString(Constants.TRAINING_PLANS_DATE), coachLanguageManager.Language.Dashboard.DateSeparator);
            await LoadTrainingSessionsAsync();
            await LoadNextGamesAsync();
            IsLoading = false;
        }

        public override void LoadData()
        {
            base.LoadData();
            // A blank stored photo token gives an empty string instead of calling the data
            // service.
            UserPhoto = !string.IsNullOrWhiteSpace(SettingsManager.UserPhoto) ? dataService.GetFileFromToken(SettingsManager.UserPhoto) : string.Empty;
            SalutationMessage = string.Format(languageManager.Language.TxtLabel.SalutationMessage, SettingsManager.UserName);
            // Not awaited: LoadData returns before the user info arrives, and HasUserNotifications
            // changes later when the response comes back.
            GetAndSaveUserInfoAsync();
        }

        /// <summary>
        /// Marks the team whose Id matches as selected and clears every other team, comparing by Id
        /// rather than by reference so a different Team object with the same Id still works; if no
        /// Id matches, all teams end up unselected.
        /// </summary>
        public void OnTeamSelected(Team teamSelected)
        {
            foreach (var team in TeamNamesCollection)
            {
                team.Selected = team.Id == teamSelected.Id;
            }
        }

        #endregion

        #region Load Dashboard Data

        private async Task LoadTrainingSessionsAsync()
        {
            ServiceResponse<TrainingSessionResponse> result = await coachDataService.GetTrainingSessions();
            // All six checks must pass, so a null response, missing data, a failed
            // CheckServiceResponse or an unsuccessful flag leaves the current sessions in place.
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data) && result.WasSuccessful && result.Data.Success)
            {
                // The second OrderBy re-sorts the whole sequence by Date and, being stable, keeps
                // the Hour order among sessions on the same date; for example (Tue 09:00, Mon
                // 18:00, Mon 10:00) becomes Mon 10:00, Mon 18:00, Tue 09:00.
                TrainingSessionsCollection.Reset(result.Data.Result.OrderBy(x => x.Hour).OrderBy(x => x.Date));
            }
        }

        private async Task LoadNextGamesAsync()
        {
            ServiceResponse<NextGameResponse> result = await coachDataService.GetNextGames();
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data) && result.WasSuccessful && result.Data.Success)
            {
                NextGamesCollection.Reset(result.Data.Result);
            }
        }

        private async Task LoadTeamsAsync()
        {
            ServiceResponse<TeamsResponse> result = await coachDataService.GetTeams();
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data) && result.WasSuccessful && result.Data.Success)
            {
                foreach (var team in result.Data.Result)
                {
                    team.PropertyChanged -= TeamSelectedPropertyChangedAsync;
                    team.PropertyChanged += TeamSelectedPropertyChangedAsync;
                }
                TeamNamesCollection.Reset(result.Data.Result);
                if (TeamNamesCollection.Count > 0)
                    TeamNamesCollection[0].Selected = true;
            }
        }

        #endregion

        #region Services

        private async void GetAndSaveUserInfoAsync()
        {
            // Without a stored token no request is made and HasUserNotifications keeps its
            // previous value.
            if (!string.IsNullOrWhiteSpace(SettingsManager.Token))
            {
                //Get user info
                ServiceResponse<BELDEREN.Common.Core.Data.Models.ResponseModels.ServiceResultOfUserInfo> result = await dataService.GetInfoAsync();
                if (result != null && result.Data != null && CheckServiceResponse(result.Data))
                {
                    if (result.WasSuccessful)
                    {
                        // Any positive NotificationCount sets the flag and zero clears it; here
                        // only WasSuccessful is checked, not Data.Success.
                        HasUserNotifications = result.Data.Result.NotificationCount > 0;
                    }
                }
            }
        }

        #endregion

        #region Team Statuses

        private async void TeamSelectedPropertyChangedAsync(object sender, PropertyChangedEventArgs e)
        {
            var selectedTeam = sender as Team;
            if (selectedTeam.Selected)
            {
                await LoadTeamStatusAsync(selectedTeam.Id);
            }
        }

        /// <summary>
        /// Builds one list per distinct Order value: statuses are sorted by Order then Name, and
        /// GroupBy keeps that order, so entries (2,C), (1,B), (1,A) become [[A,B],[C]].
        /// </summary>
        private async Task LoadTeamStatusAsync(Guid teamId)
        {
            IsLoading = true;

            IList<IList<TeamStatus>> teamsStatuses = new List<IList<TeamStatus>>();

            ServiceResponse<TeamStatusResponse> result = await coachDataService.GetTeamStatus(teamId);
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data) && result.WasSuccessful && result.Data.Success)
            {
                List<TeamStatus> orderedTeamStatuses =
                    result.Data.Result.OrderBy(ts => ts.Order).ThenBy(ts => ts.Name).ToList();

                foreach (var teamGrouped in orderedTeamStatuses.GroupBy(ts => ts.Order))
                {
                    teamsStatuses.Add(teamGrouped.ToList());
                }
            }

            // Reset runs even when the request fails, so a failed load empties the displayed
            // groups instead of keeping the previous team's statuses.
            TeamStatusesCollection.Reset(teamsStatuses);

            IsLoading = false;
        }

        #endregion

        #region Commands

        private RelayCommand goToCommunicationCenterCommand;
        /// <summary>
        /// The command is created on the first call and cached in the field, so later calls return
        /// the same instance.
        /// </summary>
        public RelayCommand GoToCommunicationCenterCommand() => goToCommunicationCenterCommand ?? (goToCommunicationCenterCommand = new RelayCommand(() => navigationService.NavigateTo("CommunicationCenterView"), false));

        private RelayCommand goToProfileViewCommand;
        public RelayCommand GoToProfileViewCommand() => goToProfileViewCommand ?? (goToProfileViewCommand = new RelayCommand(() => navigationService.NavigateTo("ProfileView"), false));

        #endregion

        #region Navigate To Views

        public void GoToTrainingDetailView(TrainingSession trainingSession)
        {
            // Only the session's TrainingUnitId is passed as the navigation parameter.
            navigationService.NavigateTo("TrainingDetailView", trainingSession.TrainingUnitId);
        }

        #endregion
    }
}
