/*
 * UI tests that drive the signed-in coach app through the host and compare what the well-being and
 * medical squad screens show with the stub server's store. Each test records the host's error
 * count first and requires it unchanged at the end. Each test reaches its screen by reopening Home
 * and tapping the bottom bar through OpenWellBeing or OpenMedicalSquad. C13 adds a well-being
 * record to the shared store and removes it in a finally block so the other tests see the original
 * data. The helpers below read rows by view id and index, and resolve labels from the app's own
 * resources or language manager rather than fixed strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core.Managers;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Enums;
using Xunit;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;
using DroidResource = TelvaLin.Coach.Droid.Resource;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// C13, C14 (team well-being by day, each player's answers) and C15, C16 (medical squad teams
    /// page by page, a team's players filtered by state), from Home through the bottom bar, checked
    /// against the server's records.
    /// </summary>
    public class WellBeingMedicalJobTests
    {
        #region Jobs
        /// <summary>
        /// C13: the month marks the days with team records, also the month two ahead up to its
        /// last day; today lists each team's record; the team sheet narrows the list to that team
        /// and shows its chip; the chip's remove shows all again; tapping a team opens its players'
        /// report.
        /// </summary>
        [Fact]
        public void C13_WellBeingMarksDaysListsTeamsAndFiltersByTeam()
        {
            var app = CoachApp.SignedIn;
            var errors = app.Errors.Count;
            OpenWellBeing(app);

            // The calendar's focused date picks the month whose marked days are compared with the
            // store's records for the same year and month.
            var month = app.Run(() => app.Find<CalendarView>("calendar_container").FocusedDate);
            var recordDays = WellBeingOf(r => r.Date.Year == month.Year && r.Date.Month == month.Month)
                .Select(r => r.Date.Day).Distinct().OrderBy(d => d).ToList();
            Assert.NotEmpty(recordDays);
            CoachApp.ShowAll(app, "calendar_days");
            // The comparison treats calendar_days item i as day i + 1, so the marked indexes plus
            // one must equal the distinct record days in ascending order.
            Assert.Equal(recordDays, Enumerable.Range(0, app.ItemCount("calendar_days"))
                .Where(i => app.IsShown("calendar_day_event_marker", i)).Select(i => i + 1));

            var today = WellBeingOf(r => r.Date.Date == DateTime.Today);
            // More than one team record today is needed so the team filter below visibly narrows
            // the list.
            Assert.True(today.Count > 1);
            // Both sides are sorted by name, so only the set of teams is checked, not the list's
            // order.
            Assert.Equal(today.Select(r => r.TeamName).OrderBy(n => n), TeamRows(app).OrderBy(n => n));

            // The first day of the focused month plus three months, minus one day, is the last day
            // of the month two ahead; for example, March gives 1 June minus a day, which is 31
            // May.
            var ahead = new DateTime(month.Year, month.Month, 1).AddMonths(3).AddDays(-1);
            // The extra record copies the first of today's records but has a new Id and the far
            // date.
            var late = new TeamWelBeingDailyRecord { Id = Guid.NewGuid(), TeamId = today[0].TeamId, TeamName = today[0].TeamName, Date = ahead, Players = today[0].Players };
            CoachApp.Server.Store.TeamWellBeing.Add(late);
            // The finally block removes the record and steps the calendar back two months even
            // when an assertion fails.
            try
            {
                app.Tap("calendar_next_month");
                app.Tap("calendar_next_month");
                CoachApp.ShowAll(app, "calendar_days");
                // The marker index is the day minus one, so 31 May is index 30.
                Assert.True(app.IsShown("calendar_day_event_marker", ahead.Day - 1));
            }
            finally
            {
                CoachApp.Server.Store.TeamWellBeing.Remove(late);
                app.Tap("calendar_previous_month");
                app.Tap("calendar_previous_month");
            }

            var team = today[0].TeamName;
            app.Menu("position_filter");
            Assert.Single(app.Dialogs);
            // TapRowWithText scrolls the sheet's list until the team's row is among its child
            // views.
            TapRowWithText(app, "recyclerView", "item_text", team);
            app.Tap("item_text");
            // The empty dialog list confirms that the tap on item_text closed the sheet.
            Assert.Empty(app.Dialogs);
            Assert.True(app.IsShown("recycler_view_active_filters"));
            Assert.Equal(team, app.Text("filter_name"));
            Assert.True(app.IsShown("badge"));
            Assert.Equal(new[] { team }, TeamRows(app));

            app.Tap("filter_remove", 0);
            Assert.False(app.IsShown("recycler_view_active_filters"));
            // Removing the chip restores one row per team with a record today.
            Assert.Equal(today.Count, app.ItemCount("well_beings_teams_list"));

            // The row is found by its label because the list's order is not asserted.
            app.Tap("well_beings_teams_list", TeamRows(app).IndexOf(team));
            Assert.Equal("WellBeingPlayerReportListActivity", app.CurrentActivity.GetType().Name);
            Assert.Contains(team, app.Title);
            app.Back();
            Assert.Equal("WellBeingActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// C14: a team's report of today lists each player with the hours slept and the icons of
        /// sleep quality, readiness, soreness, stress and mood; the legend opens once on a quick
        /// double tap and its button closes it.
        /// </summary>
        [Fact]
        public void C14_PlayersAnswersShowHoursSleptAndMoodIconsAndTheLegendCloses()
        {
            var app = CoachApp.SignedIn;
            var errors = app.Errors.Count;
            OpenWellBeing(app);
            // Last() picks the final of today's records in store order.
            var record = WellBeingOf(r => r.Date.Date == DateTime.Today).Last();

            app.Tap("well_beings_teams_list", TeamRows(app).IndexOf(record.TeamName));
            Assert.Equal("WellBeingPlayerReportListActivity", app.CurrentActivity.GetType().Name);
            Assert.Contains(record.TeamName, app.Title);
            Assert.Equal(record.Players.Count, app.ItemCount("playersWellBeingRecyclerView"));

            // The label is read through the current activity on the UI thread, so the check
            // follows the app's string resource.
            var slept = app.Run(() => app.CurrentActivity.GetString(DroidResource.String.slept_hours));
            foreach (var i in new[] { 0, record.Players.Count - 1 })
            {
                var player = record.Players[i];
                Assert.Equal(CoachApp.Server.Store.Player(player.PlayerId).FullName, app.Text("playerNameTextView", i));
                // Wake minus bed plus one day, taken modulo a day in ticks, wraps a bedtime before
                // midnight: bed 23:00 and wake 07:00 give −16 h + 24 h = 8 h, shown as 08:00. Both
                // times must be set, or .Value throws.
                var hours = (player.WakeUpTime.Value - player.BedTime.Value + TimeSpan.FromDays(1)).Ticks % TimeSpan.TicksPerDay;
                Assert.Equal(slept + ": " + new TimeSpan(hours).ToString("hh\\:mm"), app.Text("hoursSleptTextView", i));
                // Each icon's view id is paired with the answer it shows.
                var answers = new Dictionary<string, int?>
                {
                    ["hoursOfSleepImageView"] = player.SleepQuality,
                    ["readinessImageView"] = player.ReadinessToTrain,
                    ["painImageView"] = player.Soreness,
                    ["stressImageView"] = player.Stress,
                    ["moodImageView"] = player.Mood,
                };
                foreach (var answer in answers)
                {
                    // Answers 1 to 5 index Smiles from "awful" to "great", so every shown answer
                    // must be set and within that range.
                    Assert.Equal("@mipmap/smile_" + Smiles[answer.Value.Value - 1] + "_icon", Icon(app, answer.Key, i));
                }
            }

            CoachApp.DoubleTapAction(app, "Legend");
            // Exactly one dialog confirms that the quick double tap opened the legend only once.
            Assert.Single(app.Dialogs);
            Assert.True(app.IsShown("closeButton"));
            app.Tap("closeButton");
            Assert.Empty(app.Dialogs);

            app.Back();
            Assert.Equal("WellBeingActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// C15: the teams come ten a page sorted by name, with their coach and injury count; the
        /// second page follows as soon as the first page's second-to-last row is bound, and
        /// scrolling to the end appends the next one; tapping a team opens its players.
        /// </summary>
        [Fact]
        public void C15_MedicalSquadListsTeamsAndScrollingLoadsTheNextPage()
        {
            var app = CoachApp.SignedIn;
            var errors = app.Errors.Count;
            OpenMedicalSquad(app);

            var store = CoachApp.Server.Store;
            // Teams are sorted with ordinal name comparison, the order the rows are checked
            // against. More than 20 teams are needed so that a third page exists.
            var teams = store.TeamsOf(Coach).OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
            Assert.True(teams.Count > 20);
            // Twenty rows before any scroll means the first page of ten and the second page it
            // triggers are both bound.
            Assert.Equal(20, app.ItemCount("teams_recycler"));

            app.Scroll("teams_recycler");
            // Scrolling appends a third page, capped at the total: 25 teams give 25 rows, and 40
            // teams give 30.
            Assert.Equal(Math.Min(teams.Count, 30), app.ItemCount("teams_recycler"));
            for (var i = 0; i < 20; i++)
            {
                Assert.Equal(teams[i].Name, app.Text("teamNameTextView", i));
                Assert.Equal(teams[i].CoachName, app.Text("coachNameTextView", i));
                // A team's injury count is its number of players who are not able.
                var injured = store.Players.Count(p => p.TeamId == teams[i].Id && !p.IsAble);
                Assert.Equal(injured.ToString(), app.Text("injuredValueTextView", i));
            }
            Assert.Contains("0", Enumerable.Range(0, 20).Select(i => app.Text("injuredValueTextView", i)));
            // The first twenty rows must hold both a zero and a non-zero count, so both cases are
            // checked.
            Assert.Contains(Enumerable.Range(0, 20), i => app.Text("injuredValueTextView", i) != "0");

            var team = teams.First(t => store.Players.Any(p => p.TeamId == t.Id));
            // The team's index in the sorted list serves as its row index, since rows follow that
            // order.
            app.Tap("teams_recycler", teams.IndexOf(team));
            Assert.Equal("MedicalSquadDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(store.Players.Count(p => p.TeamId == team.Id), app.ItemCount("recyclerview_players"));
            app.Back();
            Assert.Equal("MedicalSquadActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// C16: a team's players sorted by order then name, with group position, times and days
        /// injured; choosing two states narrows the list to them with a chip each; removing one
        /// chip keeps the other state's players, removing the last shows everyone again.
        /// </summary>
        [Fact]
        public void C16_MedicalPlayersFilterByStateWithChips()
        {
            var app = CoachApp.SignedIn;
            var errors = app.Errors.Count;
            OpenMedicalSquad(app);

            var store = CoachApp.Server.Store;
            // The first team by name with at least one Rest and one PartialTraining player is
            // chosen, so the two-state filter has rows of each state.
            var team = store.TeamsOf(Coach).OrderBy(t => t.Name, StringComparer.Ordinal)
                .First(t => store.Players.Count(p => p.TeamId == t.Id && p.State == (int)PlayerStateEnum.Rest) > 0
                    && store.Players.Count(p => p.TeamId == t.Id && p.State == (int)PlayerStateEnum.PartialTraining) > 0);
            // The expected row order is by Order, then by full name.
            var players = store.Players.Where(p => p.TeamId == team.Id).OrderBy(p => p.Order).ThenBy(p => p.FullName).ToList();
            // The team's row is found by name among the rows loaded so far.
            app.Tap("teams_recycler", Enumerable.Range(0, app.ItemCount("teams_recycler")).First(i => app.Text("teamNameTextView", i) == team.Name));
            Assert.Equal("MedicalSquadDetailActivity", app.CurrentActivity.GetType().Name);

            Assert.Equal(players.Select(p => p.FullName), PlayerRows(app));
            foreach (var i in new[] { 0, players.Count - 1 })
            {
                Assert.Equal(players[i].GroupPosition, app.Text("positionTextView", i));
                Assert.EndsWith(": " + players[i].TimesInjured, app.Text("injuriesTextView", i));
                Assert.EndsWith(": " + players[i].DaysInjured, app.Text("injuredDaysTextView", i));
            }
            // The rest label comes from the string004 resource and is checked on the first player
            // in the Rest state.
            var rested = app.Run(() => app.CurrentActivity.GetString(DroidResource.String.string004));
            Assert.Equal(rested, app.Text("stateLabelTextView", players.FindIndex(p => p.State == (int)PlayerStateEnum.Rest)));
            Assert.False(app.IsShown("recyclerview_active_filters"));

            // The state names in the filter sheet come from the language manager's medical labels.
            var labels = SimpleIoc.Default.GetInstance<LanguageManager<CoachLanguage>>().Language.MedicalLabel;
            app.Menu("menu_filter");
            Assert.Single(app.Dialogs);
            // The sheet offers five states.
            Assert.Equal(5, app.ItemCount("recyclerView"));
            TapRowWithText(app, "recyclerView", "textview_text", labels.PartialTraining);
            TapRowWithText(app, "recyclerView", "textview_text", labels.Rest);
            // The sheet is dismissed with textview_cancel, and the chosen states still apply, as
            // the next assertions check.
            app.Tap("textview_cancel");
            Assert.Empty(app.Dialogs);

            Assert.True(app.IsShown("imageview_filter"));
            Assert.Equal(new[] { labels.PartialTraining, labels.Rest }, new[] { app.Text("filter_name", 0), app.Text("filter_name", 1) });
            // The filtered list keeps the sorted order and holds only players in the two states.
            Assert.Equal(players.Where(p => p.State == (int)PlayerStateEnum.Rest || p.State == (int)PlayerStateEnum.PartialTraining).Select(p => p.FullName), PlayerRows(app));

            // Removing the first chip (PartialTraining) leaves only the Rest chip and Rest
            // players.
            app.Tap("filter_remove", 0);
            Assert.Equal(1, app.ItemCount("recyclerview_active_filters"));
            Assert.Equal(labels.Rest, app.Text("filter_name"));
            Assert.Equal(players.Where(p => p.State == (int)PlayerStateEnum.Rest).Select(p => p.FullName), PlayerRows(app));

            app.Tap("filter_remove", 0);
            Assert.False(app.IsShown("recyclerview_active_filters"));
            Assert.False(app.IsShown("imageview_filter"));
            Assert.Equal(players.Select(p => p.FullName), PlayerRows(app));

            app.Back();
            Assert.Equal("MedicalSquadActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(errors, app.Errors.Count);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Index 0 to 4 stands for answers 1 to 5.
        /// </summary>
        private static readonly string[] Smiles = { "awful", "bad", "normal", "good", "great" };

        /// <summary>
        /// The coach's account is looked up in the store on every access.
        /// </summary>
        private static Stubs.Server.Account Coach => CoachApp.Server.Store.Account(CoachApp.CoachAccountId);

        private static void OpenWellBeing(AndroidHost.Host app)
        {
            CoachApp.ReopenHome();
            app.Tap("WellBeingView");
            Assert.Equal("WellBeingActivity", app.CurrentActivity.GetType().Name);
        }

        private static void OpenMedicalSquad(AndroidHost.Host app)
        {
            CoachApp.ReopenHome();
            app.Tap("MedicalSquadView");
            Assert.Equal("MedicalSquadActivity", app.CurrentActivity.GetType().Name);
        }

        /// <summary>
        /// The server's well-being records of the coach's teams that match.
        /// </summary>
        private static List<TeamWelBeingDailyRecord> WellBeingOf(Func<TeamWelBeingDailyRecord, bool> match)
        {
            // Only records of teams listed in the coach's TeamIds are returned.
            return CoachApp.Server.Store.TeamWellBeing.Where(r => Coach.TeamIds.Contains(r.TeamId) && match(r)).ToList();
        }

        private static List<string> TeamRows(AndroidHost.Host app)
        {
            // The labels are read by position, from 0 to the list's item count.
            return Enumerable.Range(0, app.ItemCount("well_beings_teams_list")).Select(i => app.Text("teamLabel", i)).ToList();
        }

        private static List<string> PlayerRows(AndroidHost.Host app)
        {
            return Enumerable.Range(0, app.ItemCount("recyclerview_players")).Select(i => app.Text("nameTextView", i)).ToList();
        }

        private static string Icon(AndroidHost.Host app, string id, int n)
        {
            // The drawable's text is compared with "@mipmap/…" names, and the result is null when
            // no drawable is set.
            return app.Run(() => app.Find<ImageView>(id, n).Drawable?.ToString());
        }

        /// <summary>
        /// Taps the row of a sheet's list whose text view shows the text, scrolling until it is in
        /// view.
        /// </summary>
        private static void TapRowWithText(AndroidHost.Host app, string list, string textId, string text)
        {
            // Only the list's attached child views are searched, and index holds the position of a
            // matching child, or -1 when there is none.
            var index = -1;
            while (index < 0)
            {
                var rows = app.Run(() => app.Find<RecyclerView>(list));
                index = app.Run(() => Enumerable.Range(0, rows.ChildCount)
                    .FirstOrDefault(i => ((TextView)rows.GetChildAt(i).FindViewById(AndroidHost.Host.IdOf(textId))).Text == text, -1));
                if (index < 0)
                {
                    // Fewer attached children than items means there is more to scroll to;
                    // otherwise the text is absent and the test fails with that message.
                    Assert.True(app.Run(() => rows.ChildCount) < app.ItemCount(list), text + " is not in " + list);
                    app.Scroll(list);
                }
            }
            app.Tap(list, index);
        }
        #endregion
    }
}
