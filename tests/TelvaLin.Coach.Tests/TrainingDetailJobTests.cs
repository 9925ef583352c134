using System;
using System.Linq;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Widgets;
using GalaSoft.MvvmLight.Ioc;
using TelvaLin.Coach.Data.Domain.Training;
using Xunit;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// C7–C10: a training unit's detail (general, players, contents and exercises) and its effort
    /// perception, opened through the navigation service with a unit of the server, each test on
    /// its own unit.
    /// </summary>
    public class TrainingDetailJobTests
    {
        #region Jobs
        /// <summary>
        /// C7: the General tab shows the unit's team, date, place, number, times, the two
        /// intensities on disabled sliders, material and observations.
        /// </summary>
        [Fact]
        public void C7_GeneralTabShowsTheUnit()
        {
            var app = CoachApp.SignedIn;
            var unit = OpenUnit(app, "30000000-0000-0000-0000-000000000002");

            Assert.Equal("TrainingDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(unit.TeamName, app.Title);
            Assert.Equal(unit.Date.ToString("dd-MM-yyyy HH:mm"), Value<DataCardView>(app, "date_card"));
            Assert.Equal(unit.Local, Value<DataCardView>(app, "place_card"));
            Assert.Equal(unit.TrainingUnityNumber.ToString(), Value<DataCardView>(app, "unit_card"));
            Assert.Equal(unit.TotalTime + " min", app.Text("total_time_label"));
            Assert.Equal(unit.EffectiveTime + " min", app.Text("effective_time_label"));
            Assert.Equal(unit.SpecialisedTrainingTime + " min", app.Text("specialized_time_label"));
            foreach (var (id, intensity) in new[] { ("intesity_p_slider", unit.IntensityP), ("intesity_r_slider", unit.IntensityR) })
            {
                var slider = app.Find<SliderWithUiAndTextFeedback>(id);
                Assert.Equal(intensity, app.Run(() => slider.Progress));
                Assert.False(app.Run(() => slider.Enabled));
            }
            Assert.Equal(unit.TrainingStuff, Value<SimpleContentCardView>(app, "material_card"));
            Assert.Equal(unit.Observations, Value<SimpleContentCardView>(app, "observation_card"));
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// C8: each player's row shows the intensities and absence; Cancel on the sheet sends
        /// nothing; Save sends the unit with the chosen absence and intensity, and the list (also
        /// read again from the server) shows them; saving a player without intensity without
        /// moving the slider keeps the intensity unset.
        /// </summary>
        [Fact]
        public void C8_PlayersTabRecordsAbsenceAndIntensity()
        {
            var app = CoachApp.SignedIn;
            var unit = OpenUnit(app, "30000000-0000-0000-0000-000000000003");
            app.Tab("activity_training_detail_tab_layout", 1);

            var players = unit.TrainingUnityPlayers;
            Assert.Equal(players.Count, app.ItemCount("playerRecyclerView"));
            Assert.Equal(players[0].Player.FullName, app.Text("nameTextView", 0));
            Assert.Equal($"Intensity P: {players[0].ExpectedIntensity}", app.Text("intensityPValueTextView", 0));
            Assert.Equal($"Intensity R: {players[0].Intensity}", app.Text("intensityRValueTextView", 0));
            Assert.Equal($"Self-evaluation: {players[0].AutoEvalIntensity}", app.Text("intensitySelfValueTextView", 0));
            Assert.Equal("Present", app.Text("absenceTextView", 0));
            var unset = players.FindIndex(p => p.Intensity == null);
            Assert.Equal("Intensity R: -", app.Text("intensityRValueTextView", unset));
            Assert.Equal("Injured", app.Text("absenceTextView", unset));

            // Cancel: a value changed on the server meanwhile stays, so no unit was sent.
            players[1].Intensity = 2;
            app.Tap("playerRecyclerView", 1);
            Assert.Equal(players[1].Player.FullName, app.Text("titleTextView"));
            app.Tap("tag_view_name", 3);
            app.Slide("seekBar", 9);
            app.Tap("cancelButton");
            Assert.Empty(app.Dialogs);
            Assert.Equal(2, players[1].Intensity);
            Assert.Equal(7, players[1].AusenceType);

            // Save: the stored absence is preselected and the slider starts at the stored intensity.
            app.Tap("playerRecyclerView", 0);
            Assert.Equal(TelvaLin.Coach.Droid.Resource.Drawable.btn_selected, app.Run(() => TagOf(app, 6).TagBackground));
            Assert.Equal(TelvaLin.Coach.Droid.Resource.Drawable.btn_unselected, app.Run(() => TagOf(app, 3).TagBackground));
            Assert.Equal(players[0].Intensity.ToString(), app.Text("caption_seek_bar_value"));
            app.Tap("tag_view_name", 3);
            Assert.Equal(TelvaLin.Coach.Droid.Resource.Drawable.btn_selected, app.Run(() => TagOf(app, 3).TagBackground));
            Assert.Equal(TelvaLin.Coach.Droid.Resource.Drawable.btn_unselected, app.Run(() => TagOf(app, 6).TagBackground));
            app.Slide("seekBar", 9);
            app.Tap("saveButton");
            Assert.Empty(app.Dialogs);
            Assert.Equal(9, players[0].Intensity);
            Assert.Equal(4, players[0].AusenceType);
            Assert.Equal("Intensity R: 9", app.Text("intensityRValueTextView", 0));
            Assert.Equal("Missed", app.Text("absenceTextView", 0));

            // Save without moving the slider on a player without intensity.
            app.Tap("playerRecyclerView", unset);
            Assert.Equal("0", app.Text("caption_seek_bar_value"));
            app.Tap("tag_view_name", 6);
            app.Tap("saveButton");
            Assert.Null(players[unset].Intensity);
            Assert.Equal(7, players[unset].AusenceType);
            Assert.Equal("Present", app.Text("absenceTextView", unset));

            OpenUnit(app, unit.Id.ToString());
            app.Tab("activity_training_detail_tab_layout", 1);
            Assert.Equal("Intensity R: 9", app.Text("intensityRValueTextView", 0));
            Assert.Equal("Missed", app.Text("absenceTextView", 0));
            Assert.Equal("Intensity R: -", app.Text("intensityRValueTextView", unset));
            Assert.Equal("Present", app.Text("absenceTextView", unset));
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// C9: the Contents tab lists the unit's distinct phases; a phase opens its exercises, one
        /// tab each, with the scheme image, objectives, time, number, space, repetitions, series
        /// and intensity; back returns to the unit.
        /// </summary>
        [Fact]
        public void C9_ContentsOpenThePhaseExercises()
        {
            var app = CoachApp.SignedIn;
            var unit = OpenUnit(app, "30000000-0000-0000-0000-000000000004");
            app.Tab("activity_training_detail_tab_layout", 2);

            var phases = unit.TrainingPhaseTypes.Select(p => p.TrainingPhaseType).Distinct().ToList();
            Assert.Equal(phases.Count, app.ItemCount("contentsRecyclerView"));
            Assert.False(app.IsShown("noContentsTextView"));

            var phase = phases.First(t => unit.TrainingPhaseTypes.Count(p => p.TrainingPhaseType == t) > 1);
            var exercises = unit.TrainingPhaseTypes.Where(p => p.TrainingPhaseType == phase).ToList();
            app.Tap("cellView", phases.IndexOf(phase));
            Assert.Equal("ContentExercisesActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(exercises.Count, app.Run(() => app.Find<Google.Android.Material.Tabs.TabLayout>("exercisesTabLayout").TabCount));

            foreach (var i in new[] { 0, exercises.Count - 1 })
            {
                app.Tab("exercisesTabLayout", i);
                var exercise = exercises[i];
                Assert.Contains("/api/Coach/Training/GetScheme?fileToken=" + exercise.PrincipalTacticScheme + "&", app.Run(() => app.Find<BindableImageView>("exerciseSchemeImageView").ImageUrl));
                Assert.Equal(string.Join("\n", exercise.TrainingPhasesDisplay.Split(", ").Select(o => "- " + o)), Value<SimpleContentCardView>(app, "objectiveCardView"));
                Assert.Equal(exercise.Activity, Value<SimpleContentCardView>(app, "playerActivityCardView"));
                Assert.Equal(exercise.Time + "'", Value<DataCardView>(app, "executionTimeCardView"));
                Assert.Equal(exercise.FormNumber, Value<DataCardView>(app, "numberCardView"));
                Assert.Equal(exercise.Space, Value<DataCardView>(app, "spaceCardView"));
                Assert.Equal(exercise.Repetitions, Value<DataCardView>(app, "repetitionCardView"));
                Assert.Equal(exercise.Series, Value<DataCardView>(app, "seriesCardView"));
                Assert.Equal(exercise.Intensity, Value<DataCardView>(app, "intensityRCardView"));
            }

            app.Back();
            Assert.Equal("TrainingDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal(phases.Count, app.ItemCount("contentsRecyclerView"));
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// C10: the toolbar action shows each player's three intensities; the legend opens once on
        /// a quick double tap and its close button closes it; a unit without players shows the
        /// empty text.
        /// </summary>
        [Fact]
        public void C10_EffortPerceptionShowsIntensitiesAndLegend()
        {
            var app = CoachApp.SignedIn;
            var unit = OpenUnit(app, "30000000-0000-0000-0000-000000000005");
            app.Menu("option_menu_effort_perception");

            Assert.Equal("EffortPerceptionActivity", app.CurrentActivity.GetType().Name);
            var players = unit.TrainingUnityPlayers;
            Assert.Equal(players.Count, app.ItemCount("recViewEffortPerceptionPlayers"));
            Assert.False(app.IsShown("tvEffortPerceptionNoInfo"));
            Assert.Equal(players[0].Player.FullName, app.Text("nameTextView", 0));
            // A missing intensity reads "-" (the first player has not rated the session).
            Assert.Equal(players[0].ExpectedIntensity.ToString(), app.Text("intensityPTextView", 0));
            Assert.Equal(players[0].Intensity.ToString(), app.Text("intensityRTextView", 0));
            Assert.Equal(players[0].AutoEvalIntensity?.ToString() ?? "-", app.Text("intensitySelfEvaluationTextView", 0));
            Assert.Equal(players[1].AutoEvalIntensity.ToString(), app.Text("intensitySelfEvaluationTextView", 1));
            Assert.Equal(players[0].Intensity, app.Run(() => app.Find<AndroidX.AppCompat.Widget.AppCompatSeekBar>("intensityRSeekBar").Progress));

            for (var i = 0; i < 2; i++)
            {
                CoachApp.DoubleTapAction(app, "Legend");
                Assert.Single(app.Dialogs);
                Assert.True(app.IsShown("closeButton"));
                app.Tap("closeButton");
                Assert.Empty(app.Dialogs);
            }

            OpenUnit(app, "30000000-0000-0000-0000-000000000016");
            app.Menu("option_menu_effort_perception");
            Assert.Equal("EffortPerceptionActivity", app.CurrentActivity.GetType().Name);
            Assert.True(app.IsShown("tvEffortPerceptionNoInfo"));
            Assert.False(app.IsShown("recViewEffortPerceptionPlayers"));
            Assert.Empty(app.Errors);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// From Home, opens the detail of a unit of the server as a calendar row does; returns the
        /// stored unit.
        /// </summary>
        private static TrainingUnit OpenUnit(AndroidHost.Host app, string id)
        {
            CoachApp.ReopenHome();
            var unitId = new Guid(id);
            app.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().NavigateTo("TrainingDetailView", unitId));
            app.WaitIdle();
            return CoachApp.Server.Store.TrainingUnits.Single(u => u.Id == unitId);
        }

        private static string Value<T>(AndroidHost.Host app, string id) where T : Android.Views.View =>
            app.Run(() => app.Find<T>(id) switch
            {
                DataCardView card => card.Value,
                SimpleContentCardView card => card.Value,
                _ => null
            });

        /// <summary>
        /// The n-th absence tag of the open player sheet.
        /// </summary>
        private static TagView TagOf(AndroidHost.Host app, int n) => (TagView)app.Find("tag_view_name", n).Parent;
        #endregion
    }
}
