/*
 * Backs a calendar agenda. It loads events for five months around the focused month, groups them
 * by day and shows the events of the selected day. Each month is fetched through the coach data
 * service and kept in the MonkeyCache Barrel for 30 seconds, keyed by the month's first day.
 * Changing FocusedDate reloads all five months, while changing SelectedDate only filters the
 * dictionary that is already loaded. SettingsManager.SessionFirstTime, which the login command
 * sets, skips the cache and resets the agenda on the next load.
 */
using GalaSoft.MvvmLight.Command;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using TelvaLin.Coach.Core.Services.Interfaces;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using TelvaLin.Coach.Data;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using MonkeyCache.FileStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Utils;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class AgendaViewModel : BaseViewModel
    {
        private readonly ICoachDataService dataServiceCoach;

        private DateTime selectedDate = DateTime.Now.Date;
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set 
            {
                // The list is cleared before it is refilled because LoadDataSelectedDay only
                // resets it when the day has events, so a day without events shows an empty list.
                Set(() => SelectedDate, ref selectedDate, value);
                SelectedDateEvents?.Clear();
                LoadDataSelectedDay();
            }
        }

        private DateTime focusedDate = DateTime.Now.Date;
        public DateTime FocusedDate
        {
            get { return focusedDate; }
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // The reload is started but not awaited, so the setter returns before
                // AllEventsDictionary is replaced.
                LoadDataAsync();
            }
        }

        /// <summary>
        /// Keys are the date part of each event's StartDate, and each list is sorted by start hour.
        /// </summary>
        private Dictionary<DateTime, List<CalendarEvent>> allEventsDictionary;
        public Dictionary<DateTime, List<CalendarEvent>> AllEventsDictionary
        {
            get { return allEventsDictionary; }
            set { Set(() => AllEventsDictionary, ref allEventsDictionary, value); }
        }

        private FastObservableCollection<CalendarEvent> selectedDateEvents = new FastObservableCollection<CalendarEvent>();
        public FastObservableCollection<CalendarEvent> SelectedDateEvents
        {
            get { return selectedDateEvents; }
            set { Set(() => SelectedDateEvents, ref selectedDateEvents, value); }
        }

        private bool _selectedDayHasEvents;
        public bool SelectedDayHasEvents
        {
            get { return _selectedDayHasEvents; }
            set { Set(() => SelectedDayHasEvents, ref _selectedDayHasEvents, value); }
        }

        public AgendaViewModel(
            ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager)
            : base(
                  navigationService,
                  subscriptionsManager,
                  dataService,
                  dialogService,
                  languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;

            AllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>();

        }

        /// <summary>
        /// Expects the first day of a month. The request runs from that day to the day before the
        /// next month's first day, so a 30-day month covers days 1 to 30.
        /// </summary>
        private async Task<IList<CalendarEvent>> GetCalendarEventsAsync(DateTime month)
        {
            return await Task.Run<IList<CalendarEvent>>(async () =>
            {
                // The yyyyMMdd key uses the invariant culture, so the same month maps to the same
                // cache key whatever the device culture is.
                string barrelKey = month.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                // An unexpired cached month is returned unless SessionFirstTime is set, which
                // forces a fresh request after a login.
                if (!Barrel.Current.IsExpired(barrelKey) && !SettingsManager.SessionFirstTime)
                {
                    return Barrel.Current.Get<IList<CalendarEvent>>(barrelKey);
                }
                else
                {
                    var result = await this.dataServiceCoach.GetCalendarEvents(month, month.AddMonths(1).AddDays(-1));
                    if (result != null &&
                    result.Data != null &&
                    result.Data.Result != null
                    && CheckServiceResponse(result.Data))
                    {
                        if (result.WasSuccessful && result.Data.Success)
                        {
                            // Only a response that passes every check is cached, for 30 seconds.
                            Barrel.Current.Add(barrelKey, result.Data.Result, TimeSpan.FromSeconds(30));
                            return result.Data.Result;
                        }
                    }
                    // On a null response, a failed check or an unsuccessful call, the method
                    // returns an empty list and caches nothing, so the caller's AddRange still
                    // works and the next call tries the service again.
                    return new List<CalendarEvent>();
                }
            });
        }

        public override async Task LoadDataAsync()
        {
            await base.LoadDataAsync();
            IsLoading = false;

            // On the first load of a session, the old events are dropped and the selection returns
            // to today. Setting SelectedDate clears the visible list against the empty dictionary.
            if (SettingsManager.SessionFirstTime)
            {
                IsLoading = true;
                AllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>();
                SelectedDate = DateTime.Now.Date;
            }

            // MonkeyCache needs ApplicationId set before Barrel.Current is used, and here it is
            // set ahead of the month fetches below.
            Barrel.ApplicationId = Constants.APP_ID;

            // The five awaited calls run one after another for months -2 to +2 around the focused
            // month; a focus in month 6 loads months 4 to 8.
            DateTime focusedStartDate = new DateTime(FocusedDate.Year, FocusedDate.Month, 1);
            List<CalendarEvent> calendarEvents = new List<CalendarEvent>();

            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(-2)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(-1)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(1)));
            calendarEvents.AddRange(await GetCalendarEventsAsync(focusedStartDate.AddMonths(2)));

            Dictionary<DateTime, List<CalendarEvent>> newAllEventsDictionary = new Dictionary<DateTime, List<CalendarEvent>>();
            foreach (var calEvent in calendarEvents)
            {
                if (calEvent != null)
                {
                    // Events are grouped by the date part of StartDate, so every event on a day
                    // lands in one list whatever its time.
                    if (!newAllEventsDictionary.ContainsKey(calEvent.StartDate.Date))
                    {
                        newAllEventsDictionary[calEvent.StartDate.Date] = new List<CalendarEvent>();
                    }
                    newAllEventsDictionary[calEvent.StartDate.Date].Add(calEvent);

                    DateTimeUtils.BuildEventTimeString(calEvent);
                    // The day's list is sorted again after each insertion. Sorting uses only the
                    // hour, so events in the same hour keep the order they arrived in.
                    newAllEventsDictionary[calEvent.StartDate.Date] = newAllEventsDictionary[calEvent.StartDate.Date].OrderBy(item => item.StartDate.Hour).ToList();
                }
            }
            // The whole dictionary is swapped in one assignment, so the view gets a single change
            // notification instead of one per day.
            AllEventsDictionary = newAllEventsDictionary;

            LoadDataSelectedDay();
            IsLoading = false;
            // Clearing the flag lets later loads use the cached months again.
            SettingsManager.SessionFirstTime = false;
        }

        /// <summary>
        /// Uses the selectedDate field as the key. A match needs a time of midnight, because the
        /// keys are date-only. When the day has no entry, SelectedDateEvents is left as it was.
        /// </summary>
        private void LoadDataSelectedDay()
        {
            List<CalendarEvent> events = new List<CalendarEvent>();

            if (AllEventsDictionary.ContainsKey(selectedDate))
            {
                foreach (var calendarEvent in AllEventsDictionary[selectedDate])
                {
                    events.Add(calendarEvent);
                }
                SelectedDateEvents.Reset(events);
            }
            // The flag follows the collection's count, so it is also false when the SelectedDate
            // setter has just cleared the list.
            SelectedDayHasEvents = SelectedDateEvents.Count > 0;
        }
    }
}
