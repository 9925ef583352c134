/*
 * The tests open the agenda, nutrition, prescription and statistics screens from the bottom bar of
 * the shared signed-in app. They tap days on the calendar and compare the shown rows with rows
 * built from the stub server's store. Expected rows come from Meals, Running and the format
 * helpers, and shown rows come from RowTexts, which reads the visible text views of each laid-out
 * list row. Because the app is shared, each test records the error count first and checks at the
 * end that it has not grown. P7 removes server records and puts them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Droid.Widgets;
using MonkeyCache.FileStore;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player's agenda, nutrition plan, prescriptions and statistics (P7–P10), reached through
    /// the bottom bar as a user does, checked against the stub server's records.
    /// </summary>
    public class AgendaNutritionStatsJobTests
    {
        /// <summary>
        /// P7: the days with the player's events are marked; a day lists its events with place and
        /// time, and none once they are gone from the server and the month is loaded again; a day
        /// without events shows the empty text.
        /// </summary>
        [Fact]
        public void P7_AgendaMarksEventDaysAndListsTheDaysEvents()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            var store = PlayerApp.Server.Store;
            var player = PlayerApp.Account;
            // The player's events are those with no team plus those of any team the player belongs
            // to, reduced to the inner Event objects.
            var events = store.CalendarEvents.Where(e => e.TeamId == null || player.TeamIds.Contains(e.TeamId.Value)).Select(e => e.Event).ToList();
            var meeting = events.Single(e => e.Name == "Video analysis");
            // The first of the next 20 days with no event; First throws InvalidOperationException
            // if every one of those days has an event.
            var freeDay = Enumerable.Range(1, 20).Select(d => store.Today.AddDays(d)).First(d => events.All(e => e.StartDate.Date != d));

            PlayerApp.Open(app, "AgendaView");
            PlayerApp.SelectDay(app, "calendar", meeting.StartDate.Date);

            Assert.Equal("Agenda", app.Title);
            Assert.True(PlayerApp.Marked(app, meeting.StartDate.Date));
            // The list holds every event on the meeting's day, so the row count is checked against
            // all of them, not just the meeting.
            Assert.Equal(events.Count(e => e.StartDate.Date == meeting.StartDate.Date), app.ItemCount("agendaRecycler"));
            Assert.Equal(meeting.Name, app.Text("eventDescription"));
            Assert.Equal(meeting.Local, app.Text("eventLocation"));
            // H:mm gives the hour without a leading zero, so a 9:05 to 10:30 meeting reads "9:05 -
            // 10:30".
            Assert.Equal(meeting.StartDate.ToString("H:mm") + " - " + meeting.EndDate.ToString("H:mm"), app.Text("eventTime"));
            Assert.False(app.IsShown("noResultsMessage"));

            // The day's events leave the server and the month's cache expires (30 s in the app);
            // a month away and back loads it again.
            var removed = store.CalendarEvents.Where(e => e.Event.StartDate.Date == meeting.StartDate.Date).ToList();
            // The key is day 01 of the meeting's month in yyyyMMdd with invariant digits, so a
            // meeting on day 17 of a month keys the same entry as any other day of that month.
            var monthKey = new DateTime(meeting.StartDate.Year, meeting.StartDate.Month, 1).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // The records go before the cache entry is emptied, so the reload can only find the
            // day without events.
            removed.ForEach(e => store.CalendarEvents.Remove(e));
            try
            {
                // Emptying the month's entry forces the month to come from the server instead of
                // the cache when it is shown again.
                Barrel.Current.Empty(monthKey);
                // Going to the next month and back makes the calendar load the meeting's month
                // again.
                app.Tap("calendar_next_month");
                app.Tap("calendar_previous_month");
                Assert.Equal(0, app.ItemCount("agendaRecycler"));
                Assert.True(app.IsShown("noResultsMessage"));
            }
            finally
            {
                // The events are restored and the entry emptied again, so the rest of the test and
                // later tests do not read a cached month with no events.
                store.CalendarEvents.AddRange(removed);
                Barrel.Current.Empty(monthKey);
            }

            // SelectDay returns the screen text after the tap, which is searched for the empty-day
            // message.
            var screen = PlayerApp.SelectDay(app, "calendar", freeDay);

            // The free day has no event, so its marker must be hidden.
            Assert.False(PlayerApp.Marked(app, freeDay));
            Assert.Equal(0, app.ItemCount("agendaRecycler"));
            Assert.True(app.IsShown("noResultsMessage"));
            Assert.Contains("No events on this day", screen);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P8: a day lists its meals (label, time, description, image); another day shows its own;
        /// a day without a plan shows none.
        /// </summary>
        [Fact]
        public void P8_NutritionPlanListsTheMealsOfTheDay()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            var store = PlayerApp.Server.Store;
            var plans = PlayerApp.Account.PlayerData.NutritionalPlans;
            // Single throws unless the store has exactly one plan for today.
            var today = plans.Single(p => p.Date.Date == store.Today);
            // The other day's breakfast differs from today's, so the row comparison shows that the
            // list really changed.
            var otherDay = plans.First(p => p.Date.Date > store.Today && p.Clean_Breakfast != today.Clean_Breakfast);
            // The first of the next 20 days with no plan; First throws if every one of them has
            // one.
            var dayWithoutPlan = Enumerable.Range(1, 20).Select(d => store.Today.AddDays(d)).First(d => plans.All(p => p.Date.Date != d));

            PlayerApp.Open(app, "NutritionalPlanView");
            PlayerApp.SelectDay(app, "calendar", store.Today);

            Assert.Equal("Nutritional plan", app.Title);
            Assert.Equal(Meals(today).Count, app.ItemCount("nutritionalRecyclerView"));
            Assert.Equal("Breakfast", app.Text("nutritional_name_textview"));
            // TimeSpan custom formats need the colon escaped; a 7:30 breakfast reads "07:30".
            Assert.Equal(today.BreakFastTime.Value.ToString("hh\\:mm"), app.Text("nutritional_hour_textview"));
            Assert.Equal(today.Clean_Breakfast, app.Text("nutritional_description_textview"));
            Assert.Equal("ic_breakfast", app.Run(() => app.Find<BindableImageView>("nutritional_plan_icon_imageview").Image));
            Assert.Equal("nutritionalplanbreakfast", app.Run(() => app.Find<BindableImageView>("nutritional_plan_image").Image));
            // The whole list is compared in meal order, so a missing, extra or reordered meal
            // fails.
            Assert.Equal(Meals(today), Rows(app));

            PlayerApp.SelectDay(app, "calendar", otherDay.Date.Date);

            Assert.Equal(Meals(otherDay), Rows(app));

            var screen = PlayerApp.SelectDay(app, "calendar", dayWithoutPlan);

            Assert.Equal(0, app.ItemCount("nutritionalRecyclerView"));
            Assert.True(app.IsShown("noResultsView"));
            Assert.Contains("No nutritional plan on this day", screen);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P9: a day lists the prescriptions running on it (designation, interval, dosage, notes).
        /// </summary>
        [Fact]
        public void P9_PrescriptionsRunningOnTheDayAreListed()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            var store = PlayerApp.Server.Store;
            var prescriptions = PlayerApp.Account.PlayerData.Prescriptions;
            // With the stub's prescriptions, two run today and only one is still running five days
            // later, which is where the fixed counts come from.
            var laterDay = store.Today.AddDays(5);

            PlayerApp.Open(app, "MedicalPrescriptionView");
            PlayerApp.SelectDay(app, "calendar", store.Today);

            Assert.Equal("Medical prescriptions", app.Title);
            Assert.Equal(Running(prescriptions, store.Today), Prescriptions(app));
            Assert.Equal(2, app.ItemCount("recyclerView"));

            PlayerApp.SelectDay(app, "calendar", laterDay);

            Assert.Equal(Running(prescriptions, laterDay), Prescriptions(app));
            Assert.Equal(1, app.ItemCount("recyclerView"));
            Assert.False(app.IsShown("no_results_view"));
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P10: the games tab shows the game figures and the practice tab the training figures and
        /// the radar values from the server.
        /// </summary>
        [Fact]
        public void P10_StatisticsShowTheGameAndTrainingFigures()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            var games = PlayerApp.Account.PlayerData.GamesStatistics;
            var training = PlayerApp.Account.PlayerData.TrainingStatistics;

            PlayerApp.Open(app, "StatisticsView");
            // Tab 0 holds the game figures and tab 1 the training figures.
            app.Tab("statsTabLayout", 0);

            Assert.Equal("My statistics", app.Title);
            // Each card reads as title and value joined by a space, for example "Goals 5".
            Assert.Equal(new[] { "Goals " + games.Goals, "Assists " + games.Assists, "Touches " + games.Touches, "Passes " + games.Passes }, Cards(app, "ball_stats_list"));
            Assert.Equal(new[] { "Minutes " + games.MinutesPlayed, "Attempts on target " + games.ShotsOnTarget, "Duels won " + games.DuelsWon, "Ball losses " + games.BallLosses }, Cards(app, "action_stats_list"));
            Assert.Equal(new[] { "Fouls " + games.Fouls, "Fouls suffered " + games.FoulsSuffered, "Yellow cards " + games.YellowCard, "Red cards " + games.RedCard }, Cards(app, "fouls_stats_list"));

            app.Tab("statsTabLayout", 1);

            // The training values go through Decimal, so 7.26 shows as "7.3". The distance is
            // divided by 1000 first, so 12345 shows as "12.3 km" in a culture with a decimal
            // point.
            Assert.Equal(new[]
            {
                "Average intensity " + Decimal(training.AverageIntensity),
                "Total trainings " + training.TotalTrainings,
                "Distance travelled " + Decimal(training.DistanceTraveled / 1000) + " km",
                "Heart rate " + Decimal(training.HeartRate) + " bpm",
                "Highest speed " + Decimal(training.HighestSpeed) + " kmh",
                "Average speed " + Decimal(training.AverageSpeed) + " kmh",
            }, Cards(app, "global_stats_list"));
            // The radar items are compared as label and value, in the chart's own order.
            var chart = app.Find<ChartView>("stats_chart");
            Assert.Equal(new[]
            {
                "Impulsion " + training.VerticalImpulsion, "Speed " + training.AngularTraverseSpeed, "Physical " + training.PhysicalAptitude,
                "Strength " + training.SpontaneousStrength, "Power " + training.Power,
            }, app.Run(() => chart.ChartItemsList.Select(i => i.Label + " " + i.Value).ToList()));
            Assert.True(app.IsShown("stats_chart"));
            Assert.Equal(errors, app.Errors.Count);
        }

        #region Helpers

        /// <summary>
        /// The shown rows of a list as the texts of the given views, joined by " | ".
        /// </summary>
        private static List<string> RowTexts(AndroidHost.Host app, string listId, params string[] viewIds)
        {
            // Only the rows currently laid out are children of the list, so rows scrolled off
            // screen are not returned. Index i is a child position, not an adapter position.
            var list = app.Find<RecyclerView>(listId);
            // View names are turned into resource ids once, outside the loop over rows.
            var ids = viewIds.Select(AndroidHost.Host.IdOf).ToList();
            // Views that are hidden or have no text are left out, so a row matches the expected
            // strings, which also skip null or empty fields.
            return app.Run(() => Enumerable.Range(0, list.ChildCount)
                .Select(i => string.Join(" | ", ids.Select(id => list.GetChildAt(i).FindViewById<TextView>(id))
                    .Where(v => v.Visibility == ViewStates.Visible && !string.IsNullOrEmpty(v.Text)).Select(v => v.Text)))
                .ToList());
        }

        private static List<string> Rows(AndroidHost.Host app) =>
            RowTexts(app, "nutritionalRecyclerView", "nutritional_name_textview", "nutritional_hour_textview", "nutritional_description_textview");

        /// <summary>
        /// The rows a plan gives, in meal order: label, time, description.
        /// </summary>
        private static List<string> Meals(TelvaLin.PlayerApp.Data.Domain.NutritionalPlan plan)
        {
            // The array order is the meal order on screen; "Optional" is the label for the first
            // afternoon snack.
            var meals = new (string Label, TimeSpan? Time, string Text)[]
            {
                ("Breakfast", plan.BreakFastTime, plan.Clean_Breakfast), ("Mid-morning", plan.MidMorningTime, plan.Clean_MidMorning),
                ("Lunch", plan.LunchTime, plan.Clean_Lunch), ("Optional", plan.FirstAfternoonSnackTime, plan.Clean_FirstAfternoonSnack),
                ("Afternoon snack", plan.SecondAfternoonSnackTime, plan.Clean_SecondAfternoonSnack), ("Dinner", plan.DinnerTime, plan.Clean_Dinner),
                ("Supper", plan.SupperTime, plan.Clean_Supper),
            };
            // Meals with no text are dropped. Time.Value throws if a meal has text but no time. A
            // 13:00 lunch of soup gives "Lunch | 13:00 | soup".
            return meals.Where(m => m.Text != null).Select(m => m.Label + " | " + m.Time.Value.ToString("hh\\:mm") + " | " + m.Text).ToList();
        }

        private static List<string> Prescriptions(AndroidHost.Host app) =>
            RowTexts(app, "recyclerView", "designation", "dateInterval", "dosageText", "observationsDescription");

        /// <summary>
        /// The rows of the prescriptions running on a day, in the server's order.
        /// </summary>
        private static List<string> Running(IEnumerable<TelvaLin.PlayerApp.Data.Domain.Prescription> prescriptions, DateTime day) =>
            prescriptions.Where(p => p.StartDate.Date <= day && p.EndDate.Date >= day).OrderBy(p => p.StartDate)
                .Select(p => string.Join(" | ", new[] { p.Designation, "From " + p.StartDate.ToString("dd-MM-yyyy") + " to " + p.EndDate.ToString("dd-MM-yyyy"), p.Dosage, p.AdditionalNotes }
                    .Where(t => !string.IsNullOrEmpty(t))))
                .ToList();

        /// <summary>
        /// The separator is turned into a space, so "Distance travelled | 12.3 | km" becomes
        /// "Distance travelled 12.3 km".
        /// </summary>
        private static List<string> Cards(AndroidHost.Host app, string listId) =>
            RowTexts(app, listId, "title_label", "stats_value_label", "stats_unit_label").Select(r => r.Replace(" | ", " ")).ToList();

        /// <summary>
        /// N1 rounds to one decimal in the current culture with group separators, so 1234.56 gives
        /// "1,234.6" in en-US; null gives an empty string.
        /// </summary>
        private static string Decimal(double? value) => string.Format("{0:N1}", value);

        #endregion
    }
}
