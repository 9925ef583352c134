using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Utils;
using BELDEREN.Common.Core.ViewModel;
using MonkeyCache.FileStore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    /// <summary>
    /// Shows a monthly agenda. It loads five months around the focused month and lists the events
    /// of the selected day.
    /// </summary>
    public class AgendaViewModel : BaseViewModel
    {
        #region Private members

        private readonly IPlayerDataService dataServicePlayer;

        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;

        private Dictionary<DateTime, List<CalendarEvent>> allEventsDictionary;

        private FastObservableCollection<CalendarEvent> selectedDateEvents = new FastObservableCollection<CalendarEvent>();

        private bool _selectedDayHasEvents;

        #endregion

        #region Public properties

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                // The set is followed by a clear and a reload. The list must not keep showing the
                // previous day's events when the new day has none in the dictionary.
                Set(() => SelectedDate, ref selectedDate, value);
                SelectedDateEvents?.Clear();
                LoadDataSelectedDay();
            }
        }

        public DateTime FocusedDate
        {
            get { return focusedDate; }
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // Every change of month triggers a full reload of the five-month window, even when
                // most of those months are still cached.
                LoadDataAsync(); // call LoadDataAsync every time we change month and reload the events for the focused month
            }
        }

        public Dictionary<DateTime, List<CalendarEvent>> AllEventsDictionary
        {
            get { return allEventsDictionary; }
            set { Set(() => AllEventsDictionary, ref allEventsDictionary, value); }
        }

        public FastObservableCollection<CalendarEvent> SelectedDateEvents
        {
            get { return selectedDateEvents; }
            set { Set(() => SelectedDateEvents, ref selectedDateEvents, value); }
        }

        public bool SelectedDayHasEvents
        {
            get { return _selectedDayHasEvents; }
            set { Set(() => SelectedDayHasEvents, ref _selectedDayHasEvents, value); }
        }

        #endregion

        #region Constructors

        public AgendaViewModel(IPlayerDataService dataServicePlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager,
            IDataService dataService, IDialogService dialogService, LanguageManager<Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
            AllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the events from the first day of the given month to its last day. Example: for 1
        /// March it asks for 1 March to 31 March. A failed or rejected response gives an empty
        /// list, never null.
        /// </summary>
        private async Task<IList<CalendarEvent>> GetCalendarEventsAsync(DateTime month)
        {
            return await Task.Run(async () =>
            {
                // caching calendar events by the first day of the month
                string barrelKey = month.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

                // On the first load after login the cache is bypassed, so a new session never sees
                // an earlier user's events.
                if (!Barrel.Current.IsExpired(barrelKey) && !SettingsManager.SessionFirstTime)
                {
                    return Barrel.Current.Get<IList<CalendarEvent>>(key: barrelKey);
                }

                ServiceResponse<CalendarEventsResponse> result = await dataServicePlayer.GetCalendarEvents(month, month.AddMonths(1).AddDays(-1));

                if (result?.Data?.Result != null && CheckServiceResponse(result.Data))
                {
                    if (result.WasSuccessful && result.Data.Success)
                    { 
                        // A fetched month counts as fresh for only 30 seconds. Empty results from
                        // failures are never cached, so they are retried on the next load.
                        Barrel.Current.Add(key: barrelKey, data: result.Data.Result, expireIn: TimeSpan.FromSeconds(30));
                        return result.Data.Result;
                    }
                }

                return new List<CalendarEvent>();
            });
        }

        #endregion

        #region ViewModelBase implementation

        /// <summary>
        /// Keeps the previous dictionary on screen until the whole window is rebuilt, and clears
        /// SessionFirstTime only at the end.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            IsLoading = false;

            // reset
            if (SettingsManager.SessionFirstTime)
            {
                IsLoading = true;
                AllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>();
                // Setting this property also clears and reloads the selected-day list, which is
                // still empty at this point.
                SelectedDate = DateTime.Now.Date;
            }

            // The cache application id must be set before the first use of Barrel.Current below.
            Barrel.ApplicationId = "belderen_player";

            // Example: if FocusedDate is 17 May, this is 1 May, and the window covers 1 March to
            // 31 July.
            DateTime focusedStartDate = new DateTime(FocusedDate.Year, FocusedDate.Month, 1); // make it the first day of the focused month to get the calendar events

            // fetch past, current and next session of events (every call is cached)
            // we do every once in a while as we consider the returned data doesnt need to be updated in every scenario
            List<CalendarEvent> calendarEvents = new List<CalendarEvent>();
            // The months are fetched one after another, not in parallel. Duplicates cannot occur
            // because the months do not overlap.
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(-2)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(-1)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(1)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(2)));

            // we create a temporary events dictionary as we dont want the users to see the page blank while waiting for the results from the for below
            Dictionary<DateTime, List<CalendarEvent>> newAllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>(); 

            foreach (var calEvent in calendarEvents)
            {
                if (calEvent != null)
                {
                    // group by date
                    if (!newAllEventsDictionary.ContainsKey(calEvent.StartDate.Date))
                    {
                        newAllEventsDictionary[calEvent.StartDate.Date] = new List<CalendarEvent>();
                    }
                    newAllEventsDictionary[calEvent.StartDate.Date].Add(calEvent);

                    // Order by start hour (ascending)
                    newAllEventsDictionary[calEvent.StartDate.Date] = newAllEventsDictionary[calEvent.StartDate.Date].OrderBy(item => item.StartDate.Hour).ToList();
                }
            }

            // The dictionary is swapped in one step, so bindings never see a half-built
            // dictionary.
            AllEventsDictionary = newAllEventsDictionary;

            LoadDataSelectedDay();
            IsLoading = false;
            SettingsManager.SessionFirstTime = false;
        }
        #endregion

        /// <summary>
        /// Perform data loading when selected day has been changed
        /// </summary>
        private void LoadDataSelectedDay()
        {
            List<CalendarEvent> collection = new List<CalendarEvent>();

            // Keys are dates at midnight, so selectedDate must also have no time part. When the
            // date has no entry, the list is emptied, also after a reload.
            if (AllEventsDictionary.ContainsKey(selectedDate))
            {
                foreach (var item in AllEventsDictionary[selectedDate])
                {
                    collection.Add(item);
                }
            }

            SelectedDateEvents.Reset(collection);

            SelectedDayHasEvents = SelectedDateEvents.Count > 0;
        }
    }
}
