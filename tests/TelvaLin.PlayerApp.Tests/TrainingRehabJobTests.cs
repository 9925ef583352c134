/*
 * Drives the Player app's shared-training and rehabilitation screens from the Home bottom bar and
 * compares what they show with the stub server store and the account's player data. Each test
 * records the app's error count at the start and compares it at the end. Where a test must change
 * server data (clearing an exercise's scheme, adding a plan), it does so inside try/finally and
 * restores the data, so a failed assertion leaves the shared store as it was for later tests. The
 * helpers move a calendar to a month, read its marked days and read the value of either kind of
 * card view, all on the UI thread through app.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Droid.Widgets;
using Google.Android.Material.Tabs;
using TelvaLin.PlayerApp.Data.Domain;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// P11–P13: the training units shared with the player (list by day, detail, exercises), the
    /// rehabilitation plans and the feedback on a rehabilitation exercise, from the bottom bar.
    /// </summary>
    public class TrainingRehabJobTests
    {
        #region Jobs
        /// <summary>
        /// P11: the calendar marks the days with shared units of the last week and a day lists its
        /// units; a unit opens on its general tab (team, date, place, times, intensities, material,
        /// observations) and its contents tab lists the phases; a phase opens its exercises, one tab
        /// each, with the scheme image and the exercise's fields; an exercise without a scheme shows
        /// no image.
        /// </summary>
        [Fact]
        public void P11_SharedUnitsByDayOpenDetailAndExercises()
        {
            var app = PlayerApp.SignedIn;
            // Only errors raised after this point count in the final comparison.
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            app.Tap("TrainingView");
            Assert.Equal("TrainingActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Shared trainings", app.Title);

            // The app asks for seven days back to one day ahead.
            var store = PlayerApp.Server.Store;
            // The expected units use the device clock's today, from seven days back to one ahead,
            // in date order, so units[0] is the earliest and each day's units keep their time
            // order.
            var units = store.UnitsSharedWith(PlayerApp.Account)
                .Where(u => u.Date.Date >= DateTime.Today.AddDays(-7) && u.Date.Date <= DateTime.Today.AddDays(1))
                .OrderBy(u => u.Date).ToList();
            Assert.NotEmpty(units);

            // ShowMonth shows this month and scrolls until every day cell is bound, because
            // MarkedDays reads the bound cells.
            ShowMonth(app, "trainingActivity_calendar_calendarView", DateTime.Today);
            // Only this month's days can be marked, and Distinct turns several units on one day
            // into one mark; units on the 3rd, the 3rd and the 5th expect [3, 5], ascending like
            // MarkedDays.
            Assert.Equal(units.Where(u => SameMonth(u.Date, DateTime.Today)).Select(u => u.Date.Day).Distinct(), MarkedDays(app));

            // The earliest day's units, whose list positions are compared one by one with these
            // records.
            var rows = units.Where(u => u.Date.Date == units[0].Date.Date).ToList();
            PlayerApp.SelectDay(app, "trainingActivity_calendar_calendarView", units[0].Date.Date);
            Assert.Equal(rows.Count, app.ItemCount("trainingActivity_trainings_recyclerView"));
            Assert.False(app.IsShown("trainingActivity_noTrainings_txt"));
            for (var i = 0; i < rows.Count; i++)
            {
                Assert.Equal(rows[i].Date.ToString("HH:mm"), app.Text("hour", i));
                Assert.Equal(rows[i].TeamName, app.Text("teamLabel", i));
                Assert.Equal(rows[i].TotalTime.ToString(), app.Text("duration", i));
                Assert.Equal(rows[i].Local, app.Text("place", i));
            }
            // Range(-7, 9) yields the offsets -7 to +1, the same nine days as the query window;
            // First throws if every one of those days has a unit.
            var freeDay = Enumerable.Range(-7, 9).Select(d => DateTime.Today.AddDays(d)).First(d => units.All(u => u.Date.Date != d));
            PlayerApp.SelectDay(app, "trainingActivity_calendar_calendarView", freeDay);
            Assert.Equal(0, app.ItemCount("trainingActivity_trainings_recyclerView"));
            Assert.True(app.IsShown("trainingActivity_noTrainings_txt"));

            // The last unit up to today that has a main part.
            var unit = units.Last(u => u.Date.Date <= DateTime.Today && u.TrainingPhaseTypes.Any(p => p.TrainingPhaseType == 2));
            PlayerApp.SelectDay(app, "trainingActivity_calendar_calendarView", unit.Date.Date);
            // The row position is the unit's index among that day's units in date order.
            app.Tap("trainingActivity_trainings_recyclerView", units.Where(u => u.Date.Date == unit.Date.Date).ToList().IndexOf(unit));

            Assert.Equal("TrainingDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(unit.TeamName, app.Title);
            Assert.Equal(unit.Date.ToString("dd-MM-yyyy HH:mm"), Value(app, "date_card"));
            Assert.Equal(unit.Local, Value(app, "place_card"));
            Assert.Equal(unit.TrainingUnityNumber.ToString(), Value(app, "unit_card"));
            Assert.Equal(unit.TotalTime + " min", app.Text("total_time_label"));
            Assert.Equal(unit.EffectiveTime + " min", app.Text("effective_time_label"));
            Assert.Equal(unit.SpecialisedTrainingTime + " min", app.Text("specialized_time_label"));
            // Both intensity sliders must show the unit's values and stay disabled, since the
            // detail is read-only.
            foreach (var (id, intensity) in new[] { ("intesity_p_slider", unit.IntensityP), ("intesity_r_slider", unit.IntensityR) })
            {
                var slider = app.Find<SliderWithUiAndTextFeedback>(id);
                Assert.Equal(intensity, app.Run(() => slider.Progress));
                Assert.False(app.Run(() => slider.Enabled));
            }
            Assert.Equal(unit.TrainingStuff, Value(app, "material_card"));
            Assert.Equal(unit.Observations, Value(app, "observation_card"));

            // Tab 1 is the contents tab: one row per distinct phase type, in order of first
            // appearance in the unit.
            app.Tab("trainingDetailActivity_page_tabLayout", 1);
            var phaseTypes = unit.TrainingPhaseTypes.Select(p => p.TrainingPhaseType).Distinct().ToList();
            Assert.Equal(phaseTypes.Count, app.ItemCount("contentsRecyclerView"));
            // The main part's row position follows the same distinct order used above.
            var main = phaseTypes.IndexOf(2);
            Assert.Equal("Main part", app.Text("cellName", main));

            app.Tap("contentsRecyclerView", main);
            Assert.Equal("ContentExercisesActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Main part", app.Title);
            // Every main-part entry is one exercise tab, in the unit's order.
            var exercises = unit.TrainingPhaseTypes.Where(p => p.TrainingPhaseType == 2).ToList();
            Assert.Equal(exercises.Count, app.Run(() => app.Find<TabLayout>("activity_exercises_tabs").TabCount));
            // The first and last tabs are checked; with a single exercise both indexes are 0.
            foreach (var i in new[] { 0, exercises.Count - 1 })
            {
                app.Tab("activity_exercises_tabs", i);
                var exercise = exercises[i];
                // The token is followed by "&" in the URL, so a token that merely begins with the
                // expected one cannot match.
                Assert.Contains("/api/Player/Training/GetScheme?fileToken=" + exercise.PrincipalTacticScheme + "&", app.Run(() => app.Find<BindableImageView>("exerciseScheme").ImageUrl));
                Assert.Equal(exercise.Activity, Value(app, "activityCard"));
                // The execution time is shown as minutes followed by an apostrophe.
                Assert.Equal(exercise.Time + "'", Value(app, "executionTimeCard"));
                Assert.Equal(exercise.FormNumber, Value(app, "playerNumberCard"));
                Assert.Equal(exercise.Space, Value(app, "practiceSpaceCard"));
            }

            var last = exercises.Last();
            var scheme = last.PrincipalTacticScheme;
            // The scheme is cleared on the server's own record; finally puts it back even if an
            // assertion fails.
            last.PrincipalTacticScheme = null;
            try
            {
                // The whole path from Home is walked again, so the app fetches the unit anew with
                // the cleared scheme.
                PlayerApp.ReopenHome();
                app.Tap("TrainingView");
                PlayerApp.SelectDay(app, "trainingActivity_calendar_calendarView", unit.Date.Date);
                app.Tap("trainingActivity_trainings_recyclerView", units.Where(u => u.Date.Date == unit.Date.Date).ToList().IndexOf(unit));
                app.Tab("trainingDetailActivity_page_tabLayout", 1);
                app.Tap("contentsRecyclerView", main);
                // The first tab and then the last are selected, as in the checks above, so the
                // last exercise's page is bound.
                app.Tab("activity_exercises_tabs", 0);
                app.Tab("activity_exercises_tabs", exercises.Count - 1);
                // With no scheme token the image view gets no URL at all.
                Assert.Null(app.Run(() => app.Find<BindableImageView>("exerciseScheme").ImageUrl));
            }
            finally
            {
                last.PrincipalTacticScheme = scheme;
            }
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P12: the list shows the server's plans and a pull reloads it (a plan added on the server
        /// appears); a plan opens on its info page with one page per exercise.
        /// </summary>
        [Fact]
        public void P12_RehabilitationPlansReloadAndOpenTheirPages()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            app.Tap("RehabilitationPlanView");
            Assert.Equal("RehabilitationPlanActivity", app.CurrentActivity.GetType().Name);

            // The plans are the server's live list, so adding or removing one changes what the
            // next reload returns.
            var plans = PlayerApp.Account.PlayerData.RehabilitationPlans;
            Assert.Equal(plans.Count, app.ItemCount("rehabilitationPlanRecyclerView"));
            Assert.Equal(plans[0].Injury, app.Text("planInjuryDescTextView", 0));
            Assert.Equal(plans[0].TotalVolume + "'", app.Text("planTotalValueTextView", 0));
            // Both plan dates are formatted day-month-year inside the row's interval text.
            Assert.Equal($"From {plans[0].TrainingPlanInitialDate:dd-MM-yyyy} to {plans[0].TrainingPlanFinalDate:dd-MM-yyyy}", app.Text("planDateInterval", 0));

            // A plan with no exercises; its Cardiotraining type must appear in the list as "Cardio
            // training".
            var added = new RehabilitationPlan { Injury = "Ankle mobility", TotalVolume = "10", Type = Data.Enums.RehabilitationEnum.Cardiotraining, Exercises = new() };
            plans.Add(added);
            try
            {
                // A pull reloads the list; the added plan is last, at position plans.Count - 1.
                app.Refresh("refresherView");
                Assert.Equal(plans.Count, app.ItemCount("rehabilitationPlanRecyclerView"));
                Assert.Equal("Ankle mobility", app.Text("planInjuryDescTextView", plans.Count - 1));
                Assert.Equal("Cardio training", app.Text("planTypeTextView", plans.Count - 1));
                // After the reload the refresh indicator must have stopped.
                Assert.False(app.Run(() => app.Find<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>("refresherView").Refreshing));
            }
            finally
            {
                // The added plan is removed even on failure, and the reload below brings the list
                // back to the original count.
                plans.Remove(added);
            }
            app.Refresh("refresherView");
            Assert.Equal(plans.Count, app.ItemCount("rehabilitationPlanRecyclerView"));

            var plan = plans[0];
            app.Tap("rehabilitationPlanRecyclerView", 0);
            Assert.Equal("RehabilitationPlanDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(plan.Injury, app.Title);
            // Page 0 is the plan's info and each exercise follows, so exercise i sits on tab i +
            // 1.
            Assert.Equal(plan.Exercises.Count + 1, app.Run(() => app.Find<TabLayout>("tabLayout").TabCount));
            Assert.Equal(plan.TotalVolume + "'", Value(app, "duration_label"));
            // A missing date formats to null, which the card's value must then match.
            Assert.Equal(plan.TrainingInitialDate?.ToString("dd-MM-yyyy"), Value(app, "start_date_label"));
            Assert.Equal(plan.TeamReIntegrationDate?.ToString("dd-MM-yyyy"), Value(app, "end_date_label"));
            Assert.Equal(plan.TrainingPlanInitialDate?.ToString("dd-MM-yyyy"), Value(app, "training_plan_initial_date_label"));
            Assert.Equal(plan.TrainingPlanFinalDate?.ToString("dd-MM-yyyy"), Value(app, "training_plan_end_date_label"));

            // The first and the last exercise pages are checked; each must offer the feedback
            // button.
            foreach (var i in new[] { 0, plan.Exercises.Count - 1 })
            {
                app.Tab("tabLayout", i + 1);
                var exercise = plan.Exercises[i];
                Assert.Contains("/api/Files/Get?fileToken=" + exercise.Photo.Token + "&", app.Run(() => app.Find<BindableImageView>("exercice_image").ImageUrl));
                Assert.Equal(exercise.Series, Value(app, "series_label"));
                Assert.Equal(exercise.Repetitions, Value(app, "repetitions_label"));
                Assert.Equal(exercise.Description, Value(app, "description_label"));
                Assert.Equal(exercise.SuccessCriteria, Value(app, "acceptance_criteria_label"));
                Assert.True(app.IsShown("submit_button"));
            }

            app.Back();
            Assert.Equal("RehabilitationPlanActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P13: from an exercise page the form loads that exercise's feedback of the day (a day
        /// with a record is read-only); answering today and sending, after a look at another month,
        /// stores it under that exercise, the success dialog's OK goes back, the form opened again
        /// shows the answers read-only, and back returns to the exercise page; a duration too large
        /// for a whole number is sent as none.
        /// </summary>
        [Fact]
        public void P13_ExerciseFeedbackIsSentAndShownAgain()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            app.Tap("RehabilitationPlanView");
            app.Tap("rehabilitationPlanRecyclerView", 0);

            // The first exercise's last record within the last ten days is shown read-only.
            var data = PlayerApp.Account.PlayerData;
            var exercises = data.RehabilitationPlans[0].Exercises;
            // The first exercise's latest record from the ten days before today, today excluded;
            // Last throws if there is none.
            var read = data.ExerciseFeedbacks[exercises[0].Id].Where(r => r.Date.Date >= DateTime.Today.AddDays(-10) && r.Date.Date < DateTime.Today).OrderBy(r => r.Date).Last();
            // Tab 1 is the first exercise's page, whose button opens its feedback form.
            app.Tab("tabLayout", 1);
            app.Tap("submit_button");
            Assert.Equal("ExerciseFeedbackActivity", app.CurrentActivity.GetType().Name);
            PlayerApp.SelectDay(app, "exerciseFeedbackActivityCalendarView", read.Date.Date);
            // A missing difficulty maps to 0 and a missing duration to an empty text, the values a
            // blank form shows.
            AssertForm(app, read.IsTrainingDone, read.DifficultyLevelId ?? 0, read.Duration?.ToString() ?? string.Empty, editable: false);
            app.Back();

            // An exercise of this test's own, without feedback today.
            var exercise = exercises.Last();
            // The last exercise must have no feedback today; GetValueOrDefault with an empty list
            // covers an exercise that has no feedback entry yet.
            Assert.DoesNotContain(data.ExerciseFeedbacks.GetValueOrDefault(exercise.Id) ?? new List<ExerciseFeedbackRecord>(), r => r.Date.Date == DateTime.Today);
            // Tab exercises.Count is the last exercise, since the info page takes tab 0.
            app.Tab("tabLayout", exercises.Count);
            app.Tap("submit_button");
            AssertForm(app, false, 0, string.Empty, editable: true);

            // Going to the previous month and back before answering; the send must still be stored
            // for today.
            app.Tap("calendar_previous_month");
            app.Tap("calendar_next_month");
            app.Tap("exerciseFeedbackActivityTrainingDoneSwitch");
            app.Slide("exerciseFeedbackActivityDificultySlider", 6);
            app.Type("exerciseFeedbackActivityTrainingDurationEditText", "30");
            app.Tap("exerciseFeedbackActivitySendFeedbackButton");
            Assert.Equal("Your data has been submitted.", app.Text("message"));

            // Exactly one record for today under this exercise.
            var saved = Assert.Single(data.ExerciseFeedbacks[exercise.Id], r => r.Date.Date == DateTime.Today);
            Assert.True(saved.IsTrainingDone);
            Assert.Equal(6, saved.DifficultyLevelId);
            Assert.Equal(30, saved.Duration);
            // The first exercise, whose form was opened earlier, must have gained nothing.
            Assert.DoesNotContain(data.ExerciseFeedbacks[exercises[0].Id], r => r.Date.Date == DateTime.Today);

            // The dialog's OK returns to the plan page; the form opened again shows the saved
            // answers read-only.
            app.Tap("button1");
            Assert.Equal("RehabilitationPlanDetailActivity", app.CurrentActivity.GetType().Name);
            app.Tap("submit_button");
            AssertForm(app, true, 6, "30", editable: false);

            app.Back();
            Assert.Equal("RehabilitationPlanDetailActivity", app.CurrentActivity.GetType().Name);
            // Back lands on the same exercise page that opened the form.
            Assert.Equal(exercise.Description, Value(app, "description_label"));

            // Tab 2 is the second exercise, whose record is checked below.
            app.Tab("tabLayout", 2);
            app.Tap("submit_button");
            // Eleven digits exceed the largest 32-bit int (2,147,483,647), so the record is sent
            // without a duration while the send still succeeds.
            app.Type("exerciseFeedbackActivityTrainingDurationEditText", "99999999999");
            app.Tap("exerciseFeedbackActivitySendFeedbackButton");
            Assert.Equal("Your data has been submitted.", app.Text("message"));
            Assert.Null(Assert.Single(data.ExerciseFeedbacks[exercises[1].Id], r => r.Date.Date == DateTime.Today).Duration);
            app.Tap("button1");
            Assert.Equal(errors, app.Errors.Count);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Checks the feedback form's state: the switch and its label, the difficulty, the duration
        /// text (null read as empty) and, for editable, both the switch's enabled state and the
        /// send button's visibility.
        /// </summary>
        private static void AssertForm(AndroidHost.Host app, bool done, int difficulty, string duration, bool editable)
        {
            Assert.Equal("ExerciseFeedbackActivity", app.CurrentActivity.GetType().Name);
            var trainingDone = app.Find<Android.Widget.Switch>("exerciseFeedbackActivityTrainingDoneSwitch");
            Assert.Equal(done, app.Run(() => trainingDone.Checked));
            Assert.Equal(done ? "Training done" : "Training not done", app.Text("exerciseFeedbackActivityTrainingDoneSwitch"));
            Assert.Equal(difficulty, app.Run(() => app.Find<SliderWithUiAndTextFeedback>("exerciseFeedbackActivityDificultySlider").Progress));
            Assert.Equal(duration, app.Text("exerciseFeedbackActivityTrainingDurationEditText") ?? string.Empty);
            Assert.Equal(editable, app.Run(() => trainingDone.Enabled));
            Assert.Equal(editable, app.IsShown("exerciseFeedbackActivitySendFeedbackButton"));
        }

        /// <summary>
        /// Both year and month must match, so the same month in another year differs.
        /// </summary>
        private static bool SameMonth(DateTime a, DateTime b) => a.Year == b.Year && a.Month == b.Month;

        /// <summary>
        /// Moves the calendar to the month of the day with its month buttons.
        /// </summary>
        private static void ShowMonth(AndroidHost.Host app, string calendarId, DateTime day)
        {
            // At most 24 month steps; each round reads the focused month again and steps towards
            // the target, stopping once the months match.
            for (var i = 0; i < 24; i++)
            {
                var focused = app.Run(() => app.Find<CalendarView>(calendarId).FocusedDate);
                if (SameMonth(focused, day))
                {
                    break;
                }
                app.Tap(focused < day ? "calendar_next_month" : "calendar_previous_month");
            }
            // Scrolls while fewer children are attached than the adapter holds, so each day has a
            // view holder for MarkedDays to read.
            while (app.Run(() => app.Find<RecyclerView>("calendar_days").ChildCount) < app.ItemCount("calendar_days"))
            {
                app.Scroll("calendar_days");
            }
        }

        /// <summary>
        /// The days (1-based) whose event marker is shown.
        /// </summary>
        private static List<int> MarkedDays(AndroidHost.Host app)
        {
            // Adapter positions start at 0 and days at 1. A position with no bound holder or no
            // marker yields null, which is not Visible, so that day counts as unmarked.
            return Enumerable.Range(0, app.ItemCount("calendar_days"))
                .Where(i => app.Run(() => app.Find<RecyclerView>("calendar_days").FindViewHolderForAdapterPosition(i)?.ItemView
                    .FindViewById(AndroidHost.Host.IdOf("calendar_day_event_marker"))?.Visibility == Android.Views.ViewStates.Visible))
                .Select(i => i + 1)
                .ToList();
        }

        /// <summary>
        /// Returns the value of a data card or a simple content card; any other view gives null.
        /// </summary>
        private static string Value(AndroidHost.Host app, string id) =>
            app.Run(() => app.Find(id) switch
            {
                DataCardView card => card.Value,
                SimpleContentCardView card => card.Value,
                _ => null
            });
        #endregion
    }
}
