/*
 * Shows the medical status of one team's players and filters them by state. LoadData takes the
 * TeamListItem passed by navigation, and LoadDataAsync then fetches that team's players and
 * reapplies the active filters, so LoadData must run first. The full sorted list is kept in
 * loadedTeamStatusPlayers, while TeamStatusPlayers holds what is shown. Filters are the localized
 * state labels, and a player matches when the label for its state is among the selected ones. An
 * empty filter selection clears everything and reloads from the service.
 */
using GalaSoft.MvvmLight.Command;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using TelvaLin.Coach.Data.Enums;
using BELDEREN.Common.Core;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class MedicalSquadDetailViewModel : BaseViewModel
    {
        #region Properties

        private FastObservableCollection<string> activeFiltersList;
        public FastObservableCollection<string> ActiveFiltersList { get => activeFiltersList; set => Set(() => ActiveFiltersList, ref activeFiltersList, value); }

        private FastObservableCollection<TeamStatusPlayer> teamStatusPlayers;
        public FastObservableCollection<TeamStatusPlayer> TeamStatusPlayers
        {
            get => teamStatusPlayers;
            set => Set(() => TeamStatusPlayers, ref teamStatusPlayers, value);
        }

        public TeamListItem TeamListItem { get; set; }

        public IList<IFilterItem<string>> AvailableFilters { get; private set; }

        /// <summary>
        /// Read once from the IoC container when the object is created, before the constructor body
        /// builds AvailableFilters from it.
        /// </summary>
        private readonly CoachLanguage coachLanguage = SimpleIoc.Default.GetInstance<LanguageManager<CoachLanguage>>().Language;

        #endregion

        #region Fields

        private readonly ICoachDataService dataServiceCoach;

        #endregion

        #region Constructor

        public MedicalSquadDetailViewModel(ICoachDataService dataServiceCoach, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager)
            : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;

            #region Creating Collections

            TeamStatusPlayers = new FastObservableCollection<TeamStatusPlayer>();
            ActiveFiltersList = new FastObservableCollection<string>();

            #endregion

            // The filter items hold the same label strings that GetPlayerState returns, which is
            // how ApplyFilters and RemoveActiveFilter match them by plain string equality.
            AvailableFilters = new List<IFilterItem<string>>
            {
                new FilterItem<string>
                {
                    Item = coachLanguage.MedicalLabel.CompleteTraining,
                },
                new FilterItem<string>
                {
                    Item = coachLanguage.MedicalLabel.FitToPlay,
                },
                new FilterItem<string>
                {
                    Item = coachLanguage.MedicalLabel.PartialTraining,
                },
                new FilterItem<string>
                {
                    Item = coachLanguage.MedicalLabel.ReAdaptation,
                },
                new FilterItem<string>
                {
                    Item = coachLanguage.MedicalLabel.Rest,
                },
            };
        }

        #endregion

        #region Implementatípn of MvvVm Methods

        public override void LoadData()
        {
            base.LoadData();
            // LoadPlayersAsync reads TeamListItem.Id, so this must have set it before
            // LoadDataAsync runs.
            TeamListItem = navigationService.GetAndRemoveParameter<TeamListItem>();
        }

        public async override Task LoadDataAsync()
        {
            await LoadPlayersAsync();
            // Passes a copy of the current filters; with none active this reaches
            // ClearFiltersAndLoadPlayersAsync and fetches the players a second time, and because
            // ApplyFilters is async void, LoadDataAsync does not wait for it.
            ApplyFilters(ActiveFiltersList.ToList());
        }

        #endregion

        #region Service operations

        private IList<TeamStatusPlayer> loadedTeamStatusPlayers = new List<TeamStatusPlayer>();
        private async Task LoadPlayersAsync()
        {
            IsLoading = true;
            ServiceResponse<ServiceResultOfListOfTeamStatusPlayer> playersListResponse =
                await dataServiceCoach.GetMedicalPlayers(TeamListItem.Id);

            // An error dialog is shown only when there is no response at all. A response that
            // fails the checks leaves the current list and loadedTeamStatusPlayers unchanged (empty
            // until a load succeeds, so filtering then finds no players).
            if (playersListResponse?.Data?.Result != null && CheckServiceResponse(playersListResponse.Data))
            {
                if (playersListResponse.WasSuccessful && playersListResponse.Data.Success)
                {
                    // Sorted by Order and then by Name; this list is the source every later filter
                    // pass reads.
                    loadedTeamStatusPlayers =
                        playersListResponse.Data.Result.OrderBy(ts => ts.Order).ThenBy(ts => ts.Name).ToList();
                    TeamStatusPlayers.Reset(loadedTeamStatusPlayers);
                }
            }
            else if (playersListResponse == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error,
                    languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }

            IsLoading = false;
        }

        #endregion

        public async void ApplyFilters(List<string> playerStates)
        {
            // Example: with filters [Rest] and loaded players in states Rest, FitToPlay and Rest,
            // the two Rest players are shown and ActiveFiltersList becomes [Rest].
            if (playerStates.Count > 0)
            {
                IsLoading = true;

                IList<TeamStatusPlayer> filteredPlayers = new List<TeamStatusPlayer>();

                foreach (var teamStatusPlayer in loadedTeamStatusPlayers)
                {
                    // The numeric State is cast to PlayerStateEnum and turned into its label; a
                    // value outside the five named cases becomes "-", which matches only if a
                    // filter equals "-".
                    string state = GetPlayerState((PlayerStateEnum)teamStatusPlayer.State);

                    if (playerStates.Contains(state))
                    {
                        filteredPlayers.Add(teamStatusPlayer);
                    }
                }

                ActiveFiltersList.Reset(playerStates);
                TeamStatusPlayers.Reset(filteredPlayers);

                IsLoading = false;
            }
            else
            {
                // No filters means showing everyone, done by a fresh service load rather than from
                // loadedTeamStatusPlayers.
                await ClearFiltersAndLoadPlayersAsync();
            }
        }

        public async System.Threading.Tasks.Task ClearFiltersAndLoadPlayersAsync()
        {
            // Both lists are cleared before the request, so the screen is empty while loading; if
            // the load then fails with a non-null response, the player list stays empty.
            ActiveFiltersList.Clear();
            TeamStatusPlayers.Clear();
            await LoadPlayersAsync();
        }

        public void RemoveActiveFilter(string item)
        {
            // item must equal one of the AvailableFilters labels, otherwise First throws
            // InvalidOperationException.
            AvailableFilters.Where(f => f.Item == item).First().IsSelected = false;

            List<string> newActiveFilterList = new List<string>(ActiveFiltersList.ToList());
            // Removes only the first occurrence; removing the last filter leaves an empty list,
            // and ApplyFilters then reloads all players from the service.
            newActiveFilterList.Remove(item);
            ActiveFiltersList.Reset(newActiveFilterList);

            ApplyFilters(ActiveFiltersList.ToList());
        }

        private string GetPlayerState(PlayerStateEnum playerStatusEnum)
        {
            return playerStatusEnum switch
            {
                PlayerStateEnum.Rest => coachLanguage.MedicalLabel.Rest,
                PlayerStateEnum.ReAdaptation => coachLanguage.MedicalLabel.ReAdaptation,
                PlayerStateEnum.PartialTraining => coachLanguage.MedicalLabel.PartialTraining,
                PlayerStateEnum.CompleteTraining => coachLanguage.MedicalLabel.CompleteTraining,
                PlayerStateEnum.FitToPlay => coachLanguage.MedicalLabel.FitToPlay,
                _ => "-"
            };

        }
    }
}
