using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Services;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Core.ViewModel;
using Xunit;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// C5 (agenda) and C6 (training calendar with the team filter), from Home through the bottom
    /// bar, checked against the server's events and training units.
    /// </summary>
    public class AgendaTrainingJobTests
    {
        #region Jobs
        /// <summary>
        /// C5: the focused month marks the days with events; an event day lists its events (name,
        /// time range, none when all-day); a day without events shows the "no results" text; the
        /// next and previous months are marked from their events.
        /// </summary>
        [Fact]
        public void C5_AgendaMarksEventDaysAndListsTheChosenDay()
        {
            var app = CoachApp.SignedIn;
            CoachApp.ReopenHome();
            app.Tap("AgendaView");
            Assert.Equal("AgendaActivity", app.CurrentActivity.GetType().Name);

            var month = FocusedMonth(app, "agenda_calendar_main_view_calendar");
            CoachApp.ShowAll(app, "calendar_days");
            var eventDays = EventsOf(month).Select(e => e.StartDate.Day).Distinct().OrderBy(d => d).ToList();
            Assert.NotEmpty(eventDays);
            Assert.Equal(eventDays, MarkedDays(app));

            // The event day with the most events.
            var day = eventDays.OrderByDescending(d => EventsOf(month).Count(e => e.StartDate.Day == d)).First();
            app.Tap("calendar_days", day - 1);
            var expected = EventsOf(month).Where(e => e.StartDate.Day == day).OrderBy(e => e.StartDate).ToList();
            Assert.Equal(expected.Count, app.ItemCount("agenda_recyclerview"));
            Assert.False(app.IsShown("no_results"));
            for (var i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i].Name, app.Text("eventDescription", i));
                var time = expected[i].IsAllDay == true ? string.Empty : $"{expected[i].StartDate:H:mm} - {expected[i].EndDate:H:mm}";
                Assert.Equal(time, app.Text("eventTime", i) ?? string.Empty);
            }

            var freeDay = Enumerable.Range(1, DateTime.DaysInMonth(month.Year, month.Month)).First(d => !eventDays.Contains(d));
            app.Tap("calendar_days", freeDay - 1);
            Assert.Equal(0, app.ItemCount("agenda_recyclerview"));
            Assert.True(app.IsShown("no_results"));

            // Next month, then back past the first one to the previous month.
            foreach (var (button, taps, shown) in new[] { ("calendar_next_month", 1, month.AddMonths(1)), ("calendar_previous_month", 2, month.AddMonths(-1)) })
            {
                for (var i = 0; i < taps; i++)
                {
                    app.Tap(button);
                }
                Assert.Equal(shown, FocusedMonth(app, "agenda_calendar_main_view_calendar"));
                Assert.Contains(shown.Year.ToString(), app.Text("calendar_month_label"));
                CoachApp.ShowAll(app, "calendar_days");
                Assert.Equal(EventsOf(shown).Select(e => e.StartDate.Day).Distinct().OrderBy(d => d), MarkedDays(app));
            }
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// C6: the month marks the days with training units, and so does a month far ahead; a day
        /// lists its units; the team sheet narrows the list to the chosen team and shows its chip;
        /// "clear" and the chip's remove show all again; tapping a unit opens the training detail page.
        /// </summary>
        [Fact]
        public void C6_TrainingCalendarFiltersByTeamAndOpensAUnit()
        {
            var app = CoachApp.SignedIn;
            CoachApp.ReopenHome();
            app.Tap("TrainingView");
            Assert.Equal("TrainingActivity", app.CurrentActivity.GetType().Name);

            var month = FocusedMonth(app, "calendar");
            CoachApp.ShowAll(app, "calendar_days");
            var units = UnitsOf(month);
            var unitDays = units.Select(u => u.Date.Day).Distinct().OrderBy(d => d).ToList();
            Assert.NotEmpty(unitDays);
            Assert.Equal(unitDays, MarkedDays(app));

            // The month of the last unit, months ahead: its window is fetched when the month shows.
            var last = CoachApp.Server.Store.TrainingUnits.Max(u => u.Date);
            var ahead = (last.Year - month.Year) * 12 + last.Month - month.Month;
            for (var i = 0; i < ahead; i++)
            {
                app.Tap("calendar_next_month");
            }
            CoachApp.ShowAll(app, "calendar_days");
            Assert.Equal(UnitsOf(last).Select(u => u.Date.Day).Distinct().OrderBy(d => d), MarkedDays(app));
            for (var i = 0; i < ahead; i++)
            {
                app.Tap("calendar_previous_month");
            }

            // A day with units, and a coach's team without a unit that day.
            var coachTeams = CoachApp.Server.Store.TeamsOf(Coach).Select(t => t.Name).ToList();
            var day = unitDays.OrderBy(d => units.Where(u => u.Date.Day == d).Select(u => u.TeamName).Distinct().Count()).First();
            var dayUnits = units.Where(u => u.Date.Day == day).ToList();
            var team = dayUnits[0].TeamName;
            var otherTeam = coachTeams.First(t => dayUnits.All(u => u.TeamName != t));

            app.Tap("calendar_days", day - 1);
            Assert.Equal(dayUnits.Count, app.ItemCount("trainingList"));
            Assert.False(app.IsShown("place_holders_container"));

            ChooseTeam(app, otherTeam);
            Assert.Equal(otherTeam, app.Text("filter_name"));
            Assert.True(app.IsShown("iv_filter_badge"));
            Assert.Equal(0, app.ItemCount("trainingList"));
            Assert.True(app.IsShown("noFilteredContentLabel"));
            Assert.False(app.IsShown("noContentLabel"));

            app.Tap("clearFiltersLabel");
            Assert.False(app.IsShown("active_filters_recyclerView"));
            Assert.False(app.IsShown("iv_filter_badge"));
            Assert.Equal(dayUnits.Count, app.ItemCount("trainingList"));

            ChooseTeam(app, team);
            Assert.True(app.IsShown("active_filters_recyclerView"));
            Assert.Equal(team, app.Text("filter_name"));
            Assert.Equal(dayUnits.Count(u => u.TeamName == team), app.ItemCount("trainingList"));
            for (var i = 0; i < app.ItemCount("trainingList"); i++)
            {
                Assert.Equal(team, app.Text("teamLabel", i));
            }

            app.Tap("filter_remove", 0);
            Assert.False(app.IsShown("active_filters_recyclerView"));
            Assert.Equal(dayUnits.Count, app.ItemCount("trainingList"));

            var freeDay = Enumerable.Range(1, DateTime.DaysInMonth(month.Year, month.Month)).First(d => !unitDays.Contains(d));
            app.Tap("calendar_days", freeDay - 1);
            Assert.Equal(0, app.ItemCount("trainingList"));
            Assert.True(app.IsShown("noContentLabel"));

            app.Tap("calendar_days", day - 1);
            app.Tap("trainingList", 0);
            var navigation = (NavigationService)SimpleIoc.Default.GetInstance<INavigationService>();
            Assert.Equal("TrainingDetailView", app.Run(() => navigation.CurrentPageKey));
            Assert.Empty(app.Errors);
        }
        #endregion

        #region Helpers
        private static Stubs.Server.Account Coach => CoachApp.Server.Store.Account(CoachApp.CoachAccountId);

        /// <summary>
        /// The server's events that the coach sees, starting in the month of the given day.
        /// </summary>
        private static List<BELDEREN.Common.Core.Data.Domain.CalendarEvent> EventsOf(DateTime month)
        {
            return CoachApp.Server.Store.CalendarEvents
                .Where(e => e.TeamId == null || Coach.TeamIds.Contains(e.TeamId.Value))
                .Select(e => e.Event)
                .Where(e => e.StartDate.Year == month.Year && e.StartDate.Month == month.Month)
                .ToList();
        }

        /// <summary>
        /// The server's training units of the coach's teams in the month of the given day.
        /// </summary>
        private static List<TelvaLin.Coach.Data.Domain.TrainingItem> UnitsOf(DateTime month)
        {
            var store = CoachApp.Server.Store;
            return store.TrainingUnits
                .Where(u => Coach.TeamIds.Contains(u.TeamId) && u.Date.Year == month.Year && u.Date.Month == month.Month)
                .Select(store.TrainingItem)
                .ToList();
        }

        private static DateTime FocusedMonth(AndroidHost.Host app, string calendarId)
        {
            var focused = app.Run(() => app.Find<CalendarView>(calendarId).FocusedDate);
            return new DateTime(focused.Year, focused.Month, 1);
        }

        /// <summary>
        /// The days (1-based) whose event marker is shown.
        /// </summary>
        private static List<int> MarkedDays(AndroidHost.Host app)
        {
            return Enumerable.Range(0, app.ItemCount("calendar_days"))
                .Where(i => app.IsShown("calendar_day_event_marker", i))
                .Select(i => i + 1)
                .ToList();
        }

        /// <summary>
        /// Opens the team sheet from the filter icon, taps the team's row and closes the sheet.
        /// </summary>
        private static void ChooseTeam(AndroidHost.Host app, string team)
        {
            app.Menu("menu_activity");
            Assert.Single(app.Dialogs);
            var index = app.Run(() => ViewModelLocator.Get<TrainingViewModel>().Filters.FindIndex(f => f.Item.Value == team));
            Assert.True(index >= 0);
            while (app.Run(() => app.Find<RecyclerView>("recyclerView").ChildCount) <= index)
            {
                app.Scroll("recyclerView");
            }
            app.Tap("recyclerView", index);
            app.Back();
            Assert.Empty(app.Dialogs);
        }
        #endregion
    }
}
