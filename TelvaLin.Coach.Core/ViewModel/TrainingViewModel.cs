/*
 * Lists training units by day, with optional filtering by team. LoadDataAsync first loads the team
 * list into Filters. It then pages through FindTrainingUnits for a four-month window around
 * FocusedDate and groups the results by day in AllTrainingPlans. LoadDataSelectedDay copies the
 * selected day's items into FilteredTrainingList, keeping only selected teams when any are
 * selected. Changing SelectedDate refilters the cached data, while changing FocusedDate reloads
 * from the service; the filter methods and ClearFilterCommand change the selection and refilter
 * without a new request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class TrainingViewModel : BaseViewModel
    {
        #region Data

        #region Private

        /// <summary>
        /// Both dates start at today with the time stripped; SelectedDate picks the day shown, and
        /// FocusedDate centers the loaded window.
        /// </summary>
        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;

        private readonly ICoachDataService dataServiceCoach;

        private bool hasFiltersEnabled;
        /// <summary>
        /// Training items keyed by the date part of each item's Date; LoadTrainingAsync rebuilds
        /// the whole dictionary.
        /// </summary>
        private Dictionary<DateTime, IList<TrainingItem>> allTrainingPlans;
        private RelayCommand clearFilterCommand;

        #endregion

        #region Public

        /// <summary>
        /// One entry per team, built by LoadTeamsAsync; IsSelected marks the teams the day's list
        /// is narrowed to.
        /// </summary>
        public List<IFilterItem<TeamFilterItem>> Filters;

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                // Cleared first because LoadDataSelectedDay leaves the list untouched when the new
                // day has no entry, which would otherwise keep the previous day's items.
                FilteredTrainingList.Clear();
                LoadDataSelectedDay();
            }
        }

        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // The task is not awaited, so the setter returns before the reload completes.
                LoadDataAsync();
            }
        }

        public FastObservableCollection<TrainingItem> FilteredTrainingList { get; private set; }

        public FastObservableCollection<string> SelectedFilters { get; private set; }

        public bool HasFiltersEnabled
        {
            get => hasFiltersEnabled;
            set => Set(nameof(HasFiltersEnabled), ref hasFiltersEnabled, value);
        }

        public Dictionary<DateTime, IList<TrainingItem>> AllTrainingPlans
        {
            get => allTrainingPlans;
            set => Set(() => AllTrainingPlans, ref allTrainingPlans, value);
        }

        #endregion

        #endregion

        #region Constructor

        /// <inheritdoc />
        /// <summary>
        ///     Initializes a new instance of the <see cref="TrainingViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigationService<see cref="INavigationService" /></param>
        public TrainingViewModel(ICoachDataService dataServiceCoach,
            INavigationService navigationService, SubscriptionsManager subscriptionsManager,
            IDataService dataService, IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService,
            dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;
            // Initialize lists
            FilteredTrainingList = new FastObservableCollection<TrainingItem>();
            SelectedFilters = new FastObservableCollection<string>();
            Filters = new List<IFilterItem<TeamFilterItem>>();
        }

        #endregion

        #region Methods

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            // Teams load before trainings because FindTrainingUnits is sent the Items of Filters,
            // which LoadTeamsAsync rebuilds.
            FilteredTrainingList.ClearAll();
            await LoadTeamsAsync();
            await LoadTrainingAsync();
        }


        #region Handle Class Data

        private async Task LoadTrainingAsync(int pageNumber = 1)
        {
            IsLoading = true;
            var newAllTrainingPlans = new Dictionary<DateTime, IList<TrainingItem>>();
            // The do-while requests the first page before totalPages is known; each checked
            // response replaces totalPages with the server's TotalPages. Starting at page 1 with
            // TotalPages 3 fetches pages 1, 2 and 3.
            var currentPage = pageNumber;
            var totalPages = 1;
            do
            {
                // Sends every team in Filters, not only selected ones, and a window from two
                // months before to two months after FocusedDate: 15 March gives 15 January to 15
                // May. Team selection is applied locally in LoadDataSelectedDay.
                var result = await dataServiceCoach.FindTrainingUnits(currentPage, Filters.Select(it => it.Item)
                    .ToList(), FocusedDate.AddMonths(-2), FocusedDate.AddMonths(2));

                if (result?.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
                {
                    totalPages = result.Data.Result.TotalPages;
                    if (result.WasSuccessful && result.Data.Success)
                    {
                        foreach (var trainingPlan in result.Data.Result.Rows)
                                // Add items to team
                                if (trainingPlan != null)
                                {
                                    IList<TrainingItem> trainingList;
                                    // Items are grouped by date part only, so units at different
                                    // times on one day share a list.
                                    if (!newAllTrainingPlans.ContainsKey(trainingPlan.Date.Date))
                                    {
                                        trainingList = new List<TrainingItem>();
                                        newAllTrainingPlans[trainingPlan.Date.Date] = trainingList;
                                    }
                                    else
                                    {
                                        trainingList = newAllTrainingPlans[trainingPlan.Date.Date];
                                    }

                                    // A row whose Id is already in that day's list replaces the
                                    // earlier one, so repeated rows across pages keep only the
                                    // last copy.
                                    var oldTrainingItem =
                                        trainingList.FirstOrDefault(it => it.Id == trainingPlan.Id);
                                    if (oldTrainingItem != null) trainingList.Remove(oldTrainingItem);

                                    trainingList.Add(trainingPlan);
                                }
                    }
                }
                else
                {
                    // Only a null response shows the error and stops paging. A non-null response
                    // that fails the checks is skipped, and paging continues with the previous
                    // totalPages.
                    if (result == null)
                    {
                        dialogService.ShowError(languageManager.Language.Title.Error,
                            languageManager.Language.ErrorMsg.UnableConnectServer);
                        break;
                    }
                }
            } while (++currentPage <= totalPages);

            // AllTrainingPlans keeps the old dictionary until all pages are read; the selected day
            // is then refiltered from the new one.
            AllTrainingPlans = newAllTrainingPlans;
            LoadDataSelectedDay();
            IsLoading = false;
        }

        #endregion

        #region Filtering

        /// <summary>
        /// </summary>
        /// <param name="value">The value<see cref="string" /></param>
        public void RemoveFilter(string value)
        {
            // Deselects every Filters entry whose team name equals the removed value, then
            // refilters the current day.
            SelectedFilters.Remove(value);
            // Remove value from the filter list

            foreach (var filter in Filters)
                if (filter.Item.Value == value)
                    filter.IsSelected = false;

            HasFiltersEnabled = SelectedFilters.Count > 0;
            LoadDataSelectedDay();
        }

        /// <summary>
        ///     The LoadDataSelectedDay
        /// </summary>
        private void LoadDataSelectedDay()
        {
            var tmpFilteredTrainingList = new List<TrainingItem>();
            if (AllTrainingPlans != null && AllTrainingPlans.ContainsKey(SelectedDate.Date))
            {
                // Values of selected team filters; an empty list means every item of the day is
                // kept. With U12 selected, an item whose TeamName is U14 is skipped.
                var teamFilters = Filters.Where(it => it.IsSelected).Select(it => it.Item.Value).ToList();
                foreach (var trainingItem in AllTrainingPlans[SelectedDate.Date])
                {
                    if (teamFilters.Count > 0 && !teamFilters.Contains(trainingItem.TeamName)) continue;

                    tmpFilteredTrainingList.Add(trainingItem);
                }

                FilteredTrainingList.Reset(tmpFilteredTrainingList);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="filterResult">The filterResult<see cref="IList{FilterItem{string}}" /></param>
        public void UpdateFilters(IList<IFilterItem<string>> filterResult)
        {
            // HasFiltersEnabled follows the count of the incoming list, even if some of its values
            // match no team in Filters.
            HasFiltersEnabled = filterResult.Count > 0;

            // Select selected filters
            // Load filter list
            IList<string> tempSelectedFilters = new List<string>();
            foreach (var filterItem in Filters)
            {
                // Matches by string equality between the result's Item and the team name; teams
                // absent from filterResult are deselected.
                var isFilterSelected = filterResult.Any(it => it.Item == filterItem.Item.Value);
                filterItem.IsSelected = isFilterSelected;
                if (isFilterSelected) tempSelectedFilters.Add(filterItem.Item.Value);
            }

            SelectedFilters.Reset(tempSelectedFilters);
            LoadDataSelectedDay();
        }

        #endregion

        public void GoToTrainingView(TrainingItem trainingItem)
        {
            navigationService
                .NavigateTo("TrainingDetailView", trainingItem.Id, NavigationStackModeEnum.Normal);
        }

        /// <summary>
        ///     The LoadTeamsAsync
        /// </summary>
        /// <returns>The <see cref="Task" /></returns>
        private async Task LoadTeamsAsync()
        {
            IsLoading = true;

            var respTeamsFilter = new List<TeamFilterItem>();
            var trainingTeamListResponse = await dataServiceCoach.GetTeams();
            if (trainingTeamListResponse?.Data != null && trainingTeamListResponse.Data.Result != null &&
                CheckServiceResponse(trainingTeamListResponse.Data))
            {
                if (trainingTeamListResponse.WasSuccessful && trainingTeamListResponse.Data.Success)
                {
                    foreach (var team in trainingTeamListResponse.Data.Result)
                        respTeamsFilter.Add(
                            new TeamFilterItem {Value = team.Value, Id = team.Id});

                    // Ordinal comparison is by character code and case-sensitive, so Zebra sorts
                    // before alpha.
                    respTeamsFilter.Sort((x, y) => string.Compare(x.Value, y.Value, StringComparison.Ordinal));

                    // Filters is rebuilt only after a successful response; the new entries are
                    // created without setting IsSelected.
                    Filters.Clear();
                    foreach (var teamFilterItem in respTeamsFilter)
                        Filters.Add(new FilterItem<TeamFilterItem>
                            {Item = teamFilterItem});
                }
            }
            else
            {
                // Only a null response shows the error; other failures keep the existing Filters.
                if (trainingTeamListResponse == null)
                {
                    dialogService.ShowError(languageManager.Language.Title.Error,
                        languageManager.Language.ErrorMsg.UnableConnectServer);
                }
            }

            IsLoading = false;
        }

        /// <summary>
        /// Created once on first access. Running it passes an empty list to UpdateFilters, which
        /// deselects every team and sets HasFiltersEnabled to false.
        /// </summary>
        public RelayCommand ClearFilterCommand =>
            clearFilterCommand ?? (clearFilterCommand = new RelayCommand(
                () => { UpdateFilters(new List<IFilterItem<string>>()); }));
    }

    #endregion
}
