/*
 * Shows team well-being records for one selected day, narrowed to the teams the user has picked.
 * LoadData runs the base load, then builds Filters from the team list, then fetches records for a
 * window around FocusedDate into AllWellBeingsTeamRecords, keyed by day. LoadDataSelectedDay is
 * the common last step: it rebuilds FilteredWellBeingList from that dictionary, SelectedDate and
 * the selected filters. Changing the date, removing or updating filters, and every reload all end
 * in it. Team selection is kept twice, as IsSelected flags on Filters and as the SelectedFilters
 * value strings, and UpdateFilters and RemoveFilter keep the two in step by team value.
 */
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Language = BELDEREN.Common.Core.Data.Language;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class WellBeingViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds one entry per team, rebuilt in name order by LoadTeamsAsync. Its items are sent as
        /// the team list of the record query, and its IsSelected flags decide which records of a
        /// day are shown.
        /// </summary>
        public List<IFilterItem<TeamFilterItem>> Filters;

        private DateTime selectedDate = DateTime.Now.Date;
        public DateTime SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                // Runs on every assignment, since the result of Set is not checked. It only reads
                // records already held in AllWellBeingsTeamRecords and never fetches.
                LoadDataSelectedDay();
            }
        }

        private DateTime focusedDate = DateTime.Now.Date;
        public DateTime FocusedDate
        {
            get
            {
                return focusedDate;
            }
            set
            {
                // Counts whole calendar months between the new and current focus, ignoring days:
                // moving from 2024-01-31 to 2024-03-01 gives (0*12)+3-1 = 2, so it reloads. A move
                // of one month is dropped and FocusedDate keeps its old value, because the loaded
                // window, two months either side to the same day, covers the whole of the next
                // and the previous month but not of the months two away.
                var nrMonth = Math.Abs(((value.Year - focusedDate.Year) * 12) + value.Month - focusedDate.Month);
                if (nrMonth > 1)
                {
                    Set(() => FocusedDate, ref focusedDate, value);
                    // Not awaited, so the setter returns before the new records arrive. IsLoading
                    // covers the wait.
                    LoadWellBeingTeamsAsync();
                }
            }
        }

        private readonly ICoachDataService dataServiceCoach;

        /// <summary>
        /// Records of SelectedDate that pass the team filter, swapped in as a whole through Reset
        /// or Clear.
        /// </summary>
        public FastObservableCollection<TeamWelBeingDailyRecord> FilteredWellBeingList { get; private set; }

        private List<TeamWelBeingDailyRecord> SelectedRecords;
        public FastObservableCollection<string> SelectedFilters { get; private set; }

        private bool hasFiltersEnabled;
        public bool HasFiltersEnabled
        {
            get
            {
                return hasFiltersEnabled;
            }
            set
            {
                Set("HasFiltersEnabled", ref hasFiltersEnabled, value);
            }
        }

        /// <summary>
        /// Keys are dates with the time part removed, each mapped to one list per day in which a
        /// record Id appears once.
        /// </summary>
        private Dictionary<DateTime, IList<TeamWelBeingDailyRecord>> allWellBeingsTeamRecords;
        public Dictionary<DateTime, IList<TeamWelBeingDailyRecord>> AllWellBeingsTeamRecords
        {
            get { return allWellBeingsTeamRecords; }
            set { Set(() => AllWellBeingsTeamRecords, ref allWellBeingsTeamRecords, value); }
        }

        public WellBeingViewModel(
            ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;

            FilteredWellBeingList = new FastObservableCollection<TeamWelBeingDailyRecord>();
            SelectedFilters = new FastObservableCollection<string>();
            Filters = new List<IFilterItem<TeamFilterItem>>();
        }

        /// <summary>
        /// Teams load before records so that Filters already holds the team items passed to the
        /// record query.
        /// </summary>
        public override async void LoadData()
        {
            await LoadDataAsync();
            await LoadTeamsAsync();
            await LoadWellBeingTeamsAsync();
        }

        public async Task LoadWellBeingTeamsAsync()
        {
            IsLoading = true;

            // Filled separately and assigned at the end, so the property raises a single change
            // and no reader sees a half-built map.
            var newAllWellBeingsTeamRecords = new Dictionary<DateTime, IList<TeamWelBeingDailyRecord>>();

            // The query spans two months before to two months after FocusedDate, which is what
            // lets FocusedDate ignore a move of one month.
            var result = await dataServiceCoach.FindWellBeingRecords(
                Filters.Select(it => it.Item).ToList(),
                FocusedDate.AddMonths(-2),
                FocusedDate.AddMonths(2)
                );

            // The rows are read only when every layer of the response is present and marked
            // successful. Otherwise the new dictionary stays empty.
            if (result != null
                && result.Data != null
                && result.Data.Result != null
                && result.WasSuccessful
                && CheckServiceResponse(result.Data))
            {
                foreach (var record in result.Data.Result.Rows)
                {
                    if (record is null) continue;

                    IList<TeamWelBeingDailyRecord> dayRecords;

                    // Groups by calendar day, so records at 08:00 and 18:00 on the same date share
                    // one list.
                    if (!newAllWellBeingsTeamRecords.ContainsKey(record.Date.Date))
                    {
                        dayRecords = new List<TeamWelBeingDailyRecord>();
                        newAllWellBeingsTeamRecords[record.Date.Date] = dayRecords;
                    }
                    else
                    {
                        dayRecords = newAllWellBeingsTeamRecords[record.Date.Date];
                    }

                    // A repeated Id on the same day replaces the earlier row, so the last row wins
                    // and moves to the end of the list.
                    var oldRecord = dayRecords.FirstOrDefault(it => it.Id == record.Id);
                    if (oldRecord != null)
                    {
                        dayRecords.Remove(oldRecord);
                    }

                    dayRecords.Add(record);
                }
            }
            else if (result == null)
            {
                // The dialog appears only when no response came back at all. Other failures reach
                // this point without it.
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }

            // When the new data has no entry for the selected day, the records on screen are kept
            // under SelectedDate so the day view is not emptied by the reload.
            if (FilteredWellBeingList.Count > 0 && !newAllWellBeingsTeamRecords.ContainsKey(SelectedDate.Date))
            {
                SelectedRecords = FilteredWellBeingList.ToList();
                newAllWellBeingsTeamRecords.Add(SelectedDate, SelectedRecords);
            }

            AllWellBeingsTeamRecords = newAllWellBeingsTeamRecords;

            // Rebuilds the day view from the newly assigned dictionary.
            LoadDataSelectedDay();

            IsLoading = false;
        }

        /// <summary>
        /// Deselects every team whose Value equals the removed string. HasFiltersEnabled then
        /// reflects whatever is left in SelectedFilters.
        /// </summary>
        public void RemoveFilter(string value)
        {
            SelectedFilters?.Remove(value);

            if (Filters != null)
            {
                foreach (var item in Filters)
                {
                    if (item.Item.Value == value)
                    {
                        item.IsSelected = false;
                    }
                }

                HasFiltersEnabled = SelectedFilters != null && SelectedFilters.Count > 0;
            }
            else
            {
                HasFiltersEnabled = false;
            }

            LoadDataSelectedDay();
        }

        /// <summary>
        /// An empty team selection means no filtering. For example, with team A (Id 1) selected and
        /// team B not, only records with TeamId 1 pass. With neither selected, both pass. A day
        /// missing from the dictionary clears the list.
        /// </summary>
        void LoadDataSelectedDay()
        {
            if (AllWellBeingsTeamRecords != null && AllWellBeingsTeamRecords.ContainsKey(SelectedDate.Date))
            {
                IList<TeamWelBeingDailyRecord> filteredRecords = new List<TeamWelBeingDailyRecord>();

                var selectedTeams = Filters.Where(it => it.IsSelected).Select(it => it.Item.Id).ToList();

                foreach (var model in AllWellBeingsTeamRecords[SelectedDate.Date])
                {
                    if (selectedTeams.Count == 0 || selectedTeams.Contains(model.TeamId))
                    {
                        filteredRecords.Add(model);
                    }
                }

                FilteredWellBeingList.Reset(filteredRecords);
            }
            else
            {
                FilteredWellBeingList.Clear();
            }
        }

        /// <summary>
        /// Matches the incoming strings against the team Values. HasFiltersEnabled follows the
        /// count of filterResult even if none of its entries match a team. SelectedFilters receives
        /// the matches in Filters order, not in filterResult order.
        /// </summary>
        public void UpdateFilters(IList<IFilterItem<string>> filterResult)
        {
            HasFiltersEnabled = filterResult.Count > 0;

            IList<string> list = new List<string>();

            foreach (var filterItem in Filters)
            {
                var filtered = filterResult.Any(it => it.Item == filterItem.Item.Value);
                filterItem.IsSelected = filtered;

                if (filtered)
                {
                    list.Add(filterItem.Item.Value);
                }
            }

            SelectedFilters.Reset(list);
            
            LoadDataSelectedDay();
        }

        public void GoToWellBeingTeamDetailsView(TeamWelBeingDailyRecord item)
        {
            // Passes the tapped record as the navigation parameter of the reports view.
            navigationService.NavigateTo("WellBeingPlayerReportsView", item);
        }

        /// <summary>
        /// Filters is replaced only on a fully successful response, so a failed call keeps the
        /// previous teams and their selection. A successful reload creates new FilterItem objects,
        /// so earlier IsSelected flags do not carry over.
        /// </summary>
        public async Task LoadTeamsAsync()
        {
            IsLoading = true;

            var teams = new List<TeamFilterItem>();

            var wellBeingTeamListResponse = await dataServiceCoach.GetTeams();

            if (wellBeingTeamListResponse != null
                && wellBeingTeamListResponse.Data != null
                && wellBeingTeamListResponse.Data.Result != null
                && CheckServiceResponse(wellBeingTeamListResponse.Data))
            {
                if (wellBeingTeamListResponse.WasSuccessful && wellBeingTeamListResponse.Data.Success)
                {
                    foreach (var item in wellBeingTeamListResponse.Data.Result)
                    {
                        teams.Add(new TeamFilterItem
                        {
                            Value = item.Value,
                            Id = item.Id
                        });
                    }

                    // An ordinal comparison is case-sensitive, so "Zeta" sorts before "alpha".
                    teams.Sort((x, y) => string.Compare(x.Value, y.Value, StringComparison.Ordinal));

                    Filters.Clear();

                    foreach (var team in teams)
                    {
                        Filters.Add(new FilterItem<TeamFilterItem>
                        {
                            Item = team
                        });
                    }
                }
            }
            else if (wellBeingTeamListResponse == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }

            IsLoading = false;
        }

        private RelayCommand clearFilterCommand;
        public RelayCommand ClearFilterCommand
        {
            get
            {
                // Created once on first access. Passing an empty list deselects every team,
                // empties SelectedFilters and sets HasFiltersEnabled to false, which shows all
                // records of the day.
                return clearFilterCommand ?? (clearFilterCommand = new RelayCommand(() =>
                    UpdateFilters(new List<IFilterItem<string>>()), false));
            }
        }
    }
}
