/*
 * Lists players for physical reports in pages of ten, sorted by full name descending. An optional
 * name search is sent to the server, and a team-name filter is applied locally. LoadPageAsync
 * fetches a page, replaces PlayersList on page one and appends on later pages, and keeps a copy of
 * every row loaded. It then rebuilds the team choices from that copy and reapplies any active team
 * filter. ApplyFilters, RemoveFilter and ClearFiltersAsync change the active team names; clearing
 * reloads page one with the last search name. While the team filter has matches, no further pages
 * are loaded.
 */
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class PhysicalViewModel : BaseViewModel
    {
        #region Private Members

        private FastObservableCollection<string> activeFiltersList;
        private FastObservableCollection<PhysicalPlayer> playersList;
        private IList<IFilterItem<string>> availableFilterItems;
        private bool noSearchResults;
        private bool showFilterButton;
        /// <summary>
        /// Rows that matched the active team names. While it holds any rows,
        /// AddPlayerItemsIfPossibleAsync loads no more pages.
        /// </summary>
        private IList<PhysicalPlayer> filteredPlayersList;
        /// <summary>
        /// Every row loaded since the last page one. It is kept apart from PlayersList, which may
        /// show only the filtered rows.
        /// </summary>
        private IList<PhysicalPlayer> currentLoadedPlayersList;
        private int currentPagePlayer;
        private int numberOfPagePlayer;
        /// <summary>
        /// Search name from the last LoadPageAsync call, reused when paging further and when
        /// clearing filters.
        /// </summary>
        private string currentSearchName;
        private readonly ICoachDataService dataServiceCoach;

        #endregion

        #region ViewModel's Properties

        public FastObservableCollection<string> ActiveFiltersList
        {
            get => activeFiltersList;
            set => Set(() => ActiveFiltersList, ref activeFiltersList, value);
        }

        public FastObservableCollection<PhysicalPlayer> PlayersList
        {
            get => playersList;
            set => Set(() => PlayersList, ref playersList, value);
        }

        public IList<IFilterItem<string>> AvailableFilterItems
        {
            get => availableFilterItems;
            set => Set(() => AvailableFilterItems, ref availableFilterItems, value);
        }

        public bool NoSearchResults
        {
            get => noSearchResults;
            set => Set(() => NoSearchResults, ref noSearchResults, value);
        }

        public bool ShowFilterButton
        {
            get => showFilterButton;
            set => Set(() => ShowFilterButton, ref showFilterButton, value);
        }

        #endregion

        public PhysicalViewModel(ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager
            ) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;
            PlayersList = new FastObservableCollection<PhysicalPlayer>();
            ActiveFiltersList = new FastObservableCollection<string>();
            AvailableFilterItems = new List<IFilterItem<string>>();
            currentLoadedPlayersList = new List<PhysicalPlayer>();
            filteredPlayersList = new List<PhysicalPlayer>();
        }
        public override async Task LoadDataAsync()
        {
            await LoadPageAsync(1);
        }

        #region Methods

        /// <summary>
        /// Returns the number of rows received for this page, or 0 when the request fails.
        /// </summary>
        public async Task<int> LoadPageAsync(int pageNumber, string name = null)
        {
            IsLoading = true;
            int result = 0;
            currentPagePlayer = pageNumber;
            currentSearchName = name;
            var list = new List<PhysicalPlayer>();

            var filterModels = new List<FilterModel>();

            // A null or whitespace-only name sends no server filter, so all players are listed.
            if (!string.IsNullOrWhiteSpace(name))
            {
                filterModels.Add(new FilterModel
                {
                    Name = "FullName",
                    Operator = BELDEREN.Common.Core.Data.Enums.FilterOperators.Contains,
                    Value = name
                });
            }

            var pagedRequest = new PagedRequest()
            {
                SortField = "FullName",
                SortOrder = SortOrderEnum.Descending.ToString(),
                PageSize = 10,
                Page = pageNumber,
                Filters = filterModels
            };

            var trainingEvaluationPlayerResult = await dataServiceCoach.FindPlayers(pagedRequest);
            if (trainingEvaluationPlayerResult != null && trainingEvaluationPlayerResult.Data != null && trainingEvaluationPlayerResult.Data.Result != null && CheckServiceResponse(trainingEvaluationPlayerResult.Data))
            {
                if (trainingEvaluationPlayerResult.WasSuccessful && trainingEvaluationPlayerResult.Data.Success)
                {
                    numberOfPagePlayer = trainingEvaluationPlayerResult.Data.Result.TotalPages;
                    foreach (var player in trainingEvaluationPlayerResult.Data.Result.Rows)
                    {
                        list.Add(player);
                        result++;
                    }
                    // Page one replaces the shown rows and later pages append. A failed request
                    // leaves PlayersList untouched.
                    if (currentPagePlayer == 1) PlayersList.Reset(list);
                    else PlayersList.AddRange(list);
                }
            }
            else if (trainingEvaluationPlayerResult == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            // Taken before filtering, from the earlier rows and this page's, so the snapshot holds
            // all loaded rows, not just the visible ones.
            currentLoadedPlayersList = currentPagePlayer == 1 ? PlayersList.ToList() : currentLoadedPlayersList.Concat(list).ToList();
            // The team choices are rebuilt from all loaded rows, so teams first seen on this page
            // become selectable.
            UpdateAvailableFilterItems();

            //if filters are populated we also apply it to the newly loaded rows
            if (ActiveFiltersList.Count > 0)
            {
                // A copy is passed because ApplyFilters resets ActiveFiltersList from the list it
                // receives.
                ApplyFilters(ActiveFiltersList.ToList(), name);
            }

            // This counts the rows shown after filtering, so a team filter that matches none of
            // the loaded rows also sets this flag.
            NoSearchResults = PlayersList.Count == 0;

            IsLoading = false;

            return result;
        }

        public async Task AddPlayerItemsIfPossibleAsync()
        {
            // An empty filter result does not block paging. With teams chosen but no match yet,
            // scrolling still loads pages, and each load reapplies the filter.
            if (filteredPlayersList.Count > 0) return;

            // numberOfPagePlayer stays 0 until a successful response, so nothing is loaded before
            // then.
            if (currentPagePlayer < numberOfPagePlayer)
            {
                currentPagePlayer += 1;
                await LoadPageAsync(currentPagePlayer, currentSearchName);
            }
        }

        public void GoToInternalReports(PhysicalPlayer item)
        {
            IsLoading = true;
            navigationService.NavigateTo("PhysicalReportsView", item);
            IsLoading = false;
        }

        public string GetPhotoUrl(Photo fileUploadItem)
        {
            if (fileUploadItem == null || string.IsNullOrWhiteSpace(fileUploadItem.Token))
            {
                return null;
            }

            // IDataService is resolved from the SimpleIoc default container here rather than taken
            // from the base class.
            var dataService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IDataService>();

            return dataService.GetFileFromToken(fileUploadItem.Token);
        }

        /// <summary>
        /// Because this method is async void, callers cannot await it. An empty list starts a
        /// filter clear and a reload of page one, which finishes later. Matching compares TeamName
        /// exactly against each chosen name.
        /// </summary>
        public async void ApplyFilters(List<string> teamNames, string name)
        {
            if (teamNames.Count > 0)
            {
                filteredPlayersList.Clear();
                ActiveFiltersList.Reset(teamNames);

                // Filtering runs over every loaded row, not over PlayersList, so dropping a team
                // can bring back rows hidden before.
                foreach (var physicalItem in currentLoadedPlayersList)
                {
                    if (teamNames.Contains(physicalItem.TeamName)) filteredPlayersList.Add(physicalItem);
                }

                PlayersList.Reset(filteredPlayersList);
            }
            else
            {
                await ClearFiltersAsync(name);
            }
        }

        private void UpdateAvailableFilterItems()
        {
            IList<string> teamNames = new List<string>();
            IList<IFilterItem<string>> filterItems = new List<IFilterItem<string>>();

            foreach (var item in currentLoadedPlayersList)
            {
                string newItem = item.TeamName;
                // The first occurrence wins, keeping the load order. For example, rows from teams
                // A, B, A give the choices A and B.
                if (teamNames.Contains(newItem))
                {
                    continue;
                }

                teamNames.Add(newItem);
                filterItems.Add(new FilterItem<string>
                {
                    Item = item.TeamName
                });
            }

            // The old list is emptied before the property switches to the new one, so any holder
            // of the old list sees it empty.
            AvailableFilterItems.Clear();
            AvailableFilterItems = filterItems;
        }

        public void RemoveFilter(string item, string name = null)
        {
            // Removing the last active team leaves an empty list, which makes ApplyFilters clear
            // the filters and reload page one.
            ActiveFiltersList.Remove(item);
            ApplyFilters(ActiveFiltersList.ToList(), name);
        }

        #endregion

        #region Commands

        private RelayCommand clearFilterCommand;
        /// <summary>
        /// Passing currentSearchName keeps the current name search when the team filters are
        /// cleared.
        /// </summary>
        public RelayCommand ClearFilterCommand => clearFilterCommand ??= new RelayCommand(async () => await ClearFiltersAsync(currentSearchName));
        /// <summary>
        /// Both filter lists are emptied before the reload, so LoadPageAsync reapplies nothing and
        /// paging is possible again.
        /// </summary>
        private async Task ClearFiltersAsync(string name = null)
        {
            ActiveFiltersList.Clear();
            filteredPlayersList.Clear();
            await LoadPageAsync(1, name);
        }
        #endregion
    }
}
