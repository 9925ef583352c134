/*
 * Drives the Player app's questionnaire and well-being screens through taps, slides and typing on
 * named views, then checks both the screen and the stub server's records that the app's sends
 * update in place. Each test reads the signed-in app, the server store's today and the account's
 * record lists before acting. Each test also records the app's error count at the start and
 * compares it at the end, so only errors raised during that test fail it. The helpers read list
 * rows on the UI thread through app.Run and turn an injury zone into the body diagram's child
 * position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Droid.Widgets;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player's feedback questionnaires (P14) and daily well-being form (P6), reached as a user
    /// does, checked against the stub server's records.
    /// </summary>
    public class QuestionnaireWellBeingJobTests
    {
        /// <summary>
        /// P14: the calendar marks the days with questionnaires and lists them in their status colour;
        /// today's to-do one is answered (slider, text, body map, urine) and sent, and then shows as
        /// done; a done one older than ten days opens read-only.
        /// </summary>
        [Fact]
        public void P14_AnswerTodaysQuestionnaireAndOpenAClosedOneReadOnly()
        {
            var app = PlayerApp.SignedIn;
            // The error count is taken here and compared on the last line, so errors left by
            // earlier tests do not count against this one.
            var errors = app.Errors.Count;
            // Today comes from the server store, so the seeded questionnaire dates and the day
            // selected on the calendar agree.
            var today = PlayerApp.Server.Store.Today;
            var records = PlayerApp.Account.PlayerData.Questionnaires;
            // Single requires exactly one questionnaire starting today; seeded data with none or
            // several fails here before any tap.
            var toDo = records.Single(r => r.Questionnaire.StartDateTime.Date == today);
            // An answered questionnaire whose end lies more than ten days back; the read-only part
            // at the end opens it.
            var closedDone = records.First(r => r.IsAnswered && r.Questionnaire.EndDateTime.Date < today.AddDays(-10));

            PlayerApp.Open(app, "QuestionnairesView");
            Assert.Equal("Questionnaires", app.Title);
            // For the old day and for today, the day must carry a calendar mark, and its rows must
            // match the records in store order, each with the colour StatusColour picks.
            foreach (var day in new[] { closedDone.Questionnaire.StartDateTime.Date, today })
            {
                PlayerApp.SelectDay(app, "calendarView", day);
                Assert.True(PlayerApp.Marked(app, day));
                // Each row is its name plus the status colour, for example an unanswered one that
                // started yesterday gives "Name #FFE14D57".
                var expected = records.Where(r => r.Questionnaire.StartDateTime.Date == day)
                    .Select(r => r.Questionnaire.QuestionnaireName + " " + StatusColour(r.IsAnswered, r.Questionnaire.StartDateTime, today)).ToList();
                Assert.Equal(expected, Rows(app));
            }

            PlayerApp.SelectDay(app, "calendarView", today);
            // Row 0 is today's to-do questionnaire, because the Single above allows no other
            // questionnaire on today.
            app.Tap("questionnairesRecyclerView", 0);
            Assert.Equal(toDo.Questionnaire.QuestionnaireName, app.Title);
            // A hidden viewMode banner means the form is editable.
            Assert.False(app.IsShown("viewMode"));
            // The pages come in question order (slider, free text, body map, urine), so each step
            // answers the page the previous Next opened.
            app.Slide("questionSlider", 7);
            app.Tap("button_questionnaire_next");
            app.Type("observationsET", "Ready to train hard.");
            app.Tap("button_questionnaire_next");
            // AreaChild maps the knee to its diagram child; the label confirms which area the tap
            // chose.
            app.Tap("injuriesView", AreaChild(InjuryZone.InferiorRightKnee));
            Assert.Equal("Right knee", app.Text("name_textview"));
            app.Tap("button_questionnaire_next");
            app.Slide("urine_questionnaire_slider", 3);
            app.Type("urine_questionnaire_observations_et", "Pale");
            // Tap returns a transcript of what appeared, so the sent dialog is found by its title
            // text.
            var sent = app.Tap("button_questionnaire_finish");

            Assert.Contains("-- AlertDialog \"Sent\" --", sent);
            Assert.True(toDo.IsAnswered);
            var answers = toDo.Questionnaire.Questions.OrderBy(q => q.Order).ToList();
            Assert.Equal("7", answers[0].Answer);
            Assert.Equal("Ready to train hard.", answers[1].Answer);
            // The body-map answer is stored as JSON holding the zone name and a side flag; IsBack
            // is false because the diagram was never flipped.
            Assert.Equal("{\"PainZone\":\"InferiorRightKnee\",\"IsBack\":false}", answers[2].Answer);
            Assert.Equal("3", answers[3].Answer);
            // The urine page keeps its slider value and its note on the same answer, in Answer and
            // Observations.
            Assert.Equal("Pale", answers[3].Observations);

            // button1 is the dialog's positive button; closing it returns to the list, where
            // today's only row now has the done colour.
            app.Tap("button1");
            Assert.Equal("QuestionnairesActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(new[] { toDo.Questionnaire.QuestionnaireName + " #FF02875A" }, Rows(app));

            PlayerApp.SelectDay(app, "calendarView", closedDone.Questionnaire.StartDateTime.Date);
            app.Tap("questionnairesRecyclerView", 0);
            Assert.Equal(closedDone.Questionnaire.QuestionnaireName, app.Title);
            // One page per question; for four questions the subtitles run "Question 1 of 4" to
            // "Question 4 of 4", with Next tapped three times.
            var pages = closedDone.Questionnaire.Questions.Count;
            for (var page = 0; page < pages; page++)
            {
                Assert.True(app.IsShown("viewMode"));
                Assert.False(app.IsShown("button_questionnaire_finish"));
                // The subtitle is read from the support action bar on the UI thread, so the
                // current activity must be an AppCompatActivity.
                Assert.Equal("Question " + (page + 1) + " of " + pages, app.Run(() => ((AndroidX.AppCompat.App.AppCompatActivity)app.CurrentActivity).SupportActionBar.Subtitle));
                if (page < pages - 1) app.Tap("button_questionnaire_next");
            }
            // On the last page Next is hidden as well as Finish, so a read-only form offers no way
            // to send.
            Assert.False(app.IsShown("button_questionnaire_next"));
            app.Back();
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P6: today's form takes the times, the six answers, the temperature and the painful areas
        /// and saves them (success dialog); the day then shows them read-only (the pain map still
        /// turns to its other side); a day older than ten days cannot be chosen; another day saved
        /// with a temperature that is no number (a lone point) stores none.
        /// </summary>
        [Fact]
        public void P6_FillInTodaysWellBeingThenADayWithoutTemperature()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            var today = PlayerApp.Server.Store.Today;
            var records = PlayerApp.Account.PlayerData.WellBeingRecords;
            // The first of the ten days before today that has no record; if yesterday and the day
            // before have records, this is today minus three. First throws if all ten days have
            // records.
            var emptyDay = Enumerable.Range(1, 10).Select(d => today.AddDays(-d)).First(d => records.All(r => r.Date.Date != d));
            // The temperature is written with the current culture's decimal separator, so the
            // app's parsing reads it as 36.8 in any culture.
            var temperature = 36.8.ToString(CultureInfo.CurrentCulture);

            PlayerApp.ReopenHome();
            app.Tap("ll_wellbeing");
            Assert.Equal("WellBeingActivity", app.CurrentActivity.GetType().Name);
            PlayerApp.SelectDay(app, "player_wellbeing_calendar", today);
            Assert.True(app.IsShown("player_wellbeing_save"));
            // A day without a record opens with these default bed and wake-up times.
            Assert.Equal("22:30", app.Text("player_wellbeing_bed_time"));
            Assert.Equal("07:30", app.Text("player_wellbeing_wake_up_time"));

            app.Type("player_wellbeing_bed_time", "23:15");
            app.Type("player_wellbeing_wake_up_time", "07:05");
            app.Slide("player_wellbeing_sleep_quality", 8);
            app.Slide("player_wellbeing_readiness_to_train", 7);
            app.Slide("player_wellbeing_soreness", 3);
            app.Slide("player_wellbeing_stress", 2);
            app.Slide("player_wellbeing_mood", 9);
            app.Slide("player_wellbeing_urine_color", 4);
            app.Type("player_wellbeing_temperature", temperature);
            // The knee is tapped on the front side, child 0 turns the diagram to the back, and
            // Lower is tapped there, giving the two stored records checked below.
            app.Tap("player_wellbeing_injuries", AreaChild(InjuryZone.InferiorRightKnee));
            app.Tap("player_wellbeing_injuries", 0);
            app.Tap("player_wellbeing_injuries", AreaChild(InjuryZone.Lower));
            var saved = app.Tap("player_wellbeing_save");

            Assert.Contains("-- AlertDialog \"Success\" --", saved);
            Assert.Contains("Your data has been submitted.", saved);
            var record = records.Single(r => r.Date.Date == today);
            Assert.Equal(new TimeSpan(23, 15, 0), record.BedTime);
            Assert.Equal(new TimeSpan(7, 5, 0), record.WakeUpTime);
            // The six slider values in the order they were set, compared as nullable ints because
            // a slider left untouched stores null.
            Assert.Equal(new int?[] { 8, 7, 3, 2, 9, 4 }, new[] { record.SleepQuality, record.ReadinessToTrain, record.Soreness, record.Stress, record.Mood, record.UrineColorLevel });
            Assert.Equal(36.8f, record.Temperature);
            Assert.Equal(new[] { "InferiorRightKnee front", "Lower back" }, record.InjuriesRecords.Select(i => i.InjuryZone + (i.IsBack ? " back" : " front")));

            app.Tap("button1");
            Assert.False(app.IsShown("player_wellbeing_save"));
            // After saving, the day is read-only: the pain block stays shown while the inputs are
            // disabled.
            Assert.True(app.IsShown("player_wellbeing_pain_block"));
            Assert.False(app.Run(() => app.Find("player_wellbeing_temperature").Enabled));
            Assert.False(app.Run(() => app.Find("player_wellbeing_mood").Enabled));
            Assert.Equal("23:15", app.Text("player_wellbeing_bed_time"));
            Assert.Equal("07:05", app.Text("player_wellbeing_wake_up_time"));
            // The temperature is shown with one decimal in the current culture's format.
            Assert.Equal(36.8.ToString("N1"), app.Text("player_wellbeing_temperature"));
            Assert.Equal(new[] { 8, 7, 3, 2, 9, 4 }, new[] { "sleep_quality", "readiness_to_train", "soreness", "stress", "mood", "urine_color" }
                .Select(s => app.Run(() => app.Find<SliderWithUiAndTextFeedback>("player_wellbeing_" + s).Progress)));
            // The injured-area list shows only the side the diagram is on, which is the back after
            // saving. After a flip it shows the knee alone, because a tap on an area of a
            // read-only day adds nothing.
            Assert.Equal(new[] { "Lower trunk" }, Texts(app, "player_wellbeing_injured_areas", "name_textview"));
            app.Tap("player_wellbeing_injuries", 0);
            app.Tap("player_wellbeing_injuries", AreaChild(InjuryZone.PelvisAndHips));
            Assert.Equal(new[] { "Right knee" }, Texts(app, "player_wellbeing_injured_areas", "name_textview"));

            var tooOld = today.AddDays(-11);
            PlayerApp.SelectDay(app, "player_wellbeing_calendar", tooOld);
            // Calendar positions are day minus one, so this is the cell for the day eleven days
            // back, and it must be disabled.
            Assert.False(app.Run(() => app.Find<RecyclerView>("calendar_days").FindViewHolderForAdapterPosition(tooOld.Day - 1).ItemView.Enabled));
            // Selecting the disabled day leaves the selection and the form on today.
            Assert.Equal(today, app.Run(() => app.Find<CalendarView>("player_wellbeing_calendar").SelectedDate.Date));
            Assert.Equal("23:15", app.Text("player_wellbeing_bed_time"));

            PlayerApp.SelectDay(app, "player_wellbeing_calendar", emptyDay);
            Assert.True(app.IsShown("player_wellbeing_save"));
            // A day without a record shows an empty temperature.
            Assert.Equal("", app.Text("player_wellbeing_temperature"));
            app.Slide("player_wellbeing_mood", 6);
            // A lone point is not a number, so the saved record has no temperature; stress was
            // never slid, so it is null too.
            app.Type("player_wellbeing_temperature", ".");
            saved = app.Tap("player_wellbeing_save");

            Assert.Contains("-- AlertDialog \"Success\" --", saved);
            var withoutTemperature = records.Single(r => r.Date.Date == emptyDay);
            Assert.Null(withoutTemperature.Temperature);
            Assert.Equal(6, withoutTemperature.Mood);
            Assert.Null(withoutTemperature.Stress);
            app.Tap("button1");
            Assert.False(app.IsShown("player_wellbeing_save"));
            // The read-only view of that day still shows no temperature.
            Assert.Equal("", app.Text("player_wellbeing_temperature"));
            Assert.Equal(errors, app.Errors.Count);
        }

        #region Helpers

        /// <summary>
        /// The shown questionnaire rows as "name #AARRGGBB" (the status colour of the row's marker).
        /// </summary>
        private static List<string> Rows(AndroidHost.Host app)
        {
            // Only attached children are read, so the list holds the rows currently laid out and
            // not every adapter item.
            var list = app.Find<RecyclerView>("questionnairesRecyclerView");
            var name = AndroidHost.Host.IdOf("questionnaire_name_label");
            var colour = AndroidHost.Host.IdOf("questionnaire_team_color_indicator");
            // The tint is a signed ARGB int; the cast to uint keeps its bits, so X8 prints eight
            // hex digits with alpha first, such as FF for an opaque colour.
            return app.Run(() => Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i))
                .Select(row => row.FindViewById<Android.Widget.TextView>(name).Text + " #" + ((uint)row.FindViewById(colour).BackgroundTintList.DefaultColor).ToString("X8"))
                .ToList());
        }

        /// <summary>
        /// Done is green, a to-do one that started before today is overdue (red), any other is to do (yellow).
        /// </summary>
        private static string StatusColour(bool answered, DateTime start, DateTime today) =>
            answered ? "#FF02875A" : start < today ? "#FFE14D57" : "#FFD4A400";

        /// <summary>
        /// Reads the text of one TextView in each attached child of a list, in layout order.
        /// </summary>
        private static List<string> Texts(AndroidHost.Host app, string listId, string viewId)
        {
            var list = app.Find<RecyclerView>(listId);
            var id = AndroidHost.Host.IdOf(viewId);
            return app.Run(() => Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<Android.Widget.TextView>(id).Text).ToList());
        }

        /// <summary>
        /// The body diagram's child for a zone: child 0 flips the side, then one area per zone in
        /// enum order.
        /// </summary>
        private static int AreaChild(InjuryZone zone) => Array.IndexOf(Enum.GetValues(typeof(InjuryZone)), zone) + 1;

        #endregion
    }
}
