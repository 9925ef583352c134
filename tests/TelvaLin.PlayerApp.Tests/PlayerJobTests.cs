using System;
using System.Globalization;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Droid.Widgets;
using TelvaLin.PlayerApp.Data.Domain;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player's jobs from the start, as a user does them on the Android host.
    /// </summary>
    public class PlayerJobTests
    {
        /// <summary>
        /// P1: the login button goes through the provider's sign-in and lands on Home, greeting the
        /// account's first name.
        /// </summary>
        [Fact]
        public void P1_SignInLandsOnHome()
        {
            var app = PlayerApp.SignedIn;

            Assert.Contains("login_button_login", PlayerApp.LoginScreen);
            Assert.StartsWith("== HomeActivity \"Hello, Leo\" ==", PlayerApp.ScreenAfterSignIn);
            Assert.Equal(new[] { "HomeActivity" }, PlayerApp.ActivitiesAfterSignIn);
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// P4: Home greets the account, draws the last seven days of the server's self-evaluated and
        /// expected intensity and of well-being, opens and closes both legends, and shows the badge
        /// only while the account has notifications.
        /// </summary>
        [Fact]
        public void P4_DashboardShowsTheWeekLegendsAndBadge()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            var store = PlayerApp.Server.Store;

            Assert.Contains("Leo", app.Title);
            Assert.Equal(DateTime.Now.AddDays(-6).ToString("ddd dd/MM"), app.Text("tv_training_date"));
            Assert.Equal(new[] { Week(d => store.IntensityStatistic(PlayerApp.Account, d).AutoEvalIntensity), Week(d => store.IntensityStatistic(PlayerApp.Account, d).ExpectedIntensity) }, ChartLines(app, "chart_training"));
            Assert.Equal(new[] { Week(d => store.WellbeingStatistic(PlayerApp.Account, d).Value) }, ChartLines(app, "chart_wellbeing"));

            app.Tap("iv_training_info");
            Assert.Single(app.Dialogs);
            Assert.True(app.IsShown("close_button"));
            app.Tap("close_button");
            Assert.Empty(app.Dialogs);

            app.Tap("iv_wellbeing_info");
            Assert.Single(app.Dialogs);
            app.Tap("close_button");
            Assert.Empty(app.Dialogs);

            Assert.True(app.IsShown("menu_notification_iv_badge"));
            Assert.True(app.IsShown("menu_profile_iv_image"));
            var notifications = PlayerApp.Account.Notifications.ToList();
            try
            {
                PlayerApp.Account.Notifications.Clear();
                PlayerApp.ReopenHome();
                Assert.False(app.IsShown("menu_notification_iv_badge"));
            }
            finally
            {
                PlayerApp.Account.Notifications.AddRange(notifications);
            }

            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P5: Home's training card lists the sessions and games to rate; pull to refresh reloads;
        /// saving without moving the slider sends nothing; sliding and saving sends the rating and
        /// the list reloads without it; a rated one opens read-only.
        /// </summary>
        [Fact]
        public void P5_RateAMissedSession()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            var sessions = PlayerApp.Account.PlayerData.MissingSessions;

            app.Tap("ll_training");
            Assert.Equal("TrainingSessionActivity", app.CurrentActivity.GetType().Name);
            var shown = sessions.OrderByDescending(s => s.Date).ToList();
            Assert.Equal(shown.Count, app.ItemCount("trainigSessionRecycler"));
            Assert.Contains(shown, s => s.IsGame);
            foreach (var i in new[] { 0, shown.Count - 1 })
            {
                Assert.Equal(shown[i].Date.ToString("dd-MM-yyyy"), app.Text("date_label", i));
                Assert.Equal(shown[i].Intensity == null, MarkerColor(app, i) == Color.White.ToArgb());
            }

            var mine = new TrainingSession { Id = Guid.NewGuid(), Date = DateTime.Today.AddDays(-1).AddHours(19), TeamName = "Under-19 A", IsGame = false, Intensity = null };
            sessions.Add(mine);
            app.Refresh("refresher");
            Assert.Equal(shown.Count + 1, app.ItemCount("trainigSessionRecycler"));
            Assert.Equal(mine.Date.ToString("dd-MM-yyyy"), app.Text("date_label", 0));

            app.Tap("trainigSessionRecycler", 0);
            Assert.Single(app.Dialogs);
            Assert.True(app.IsShown("save_button"));
            Assert.False(app.IsShown("close_button"));
            app.Tap("save_button");
            Assert.Empty(app.Dialogs);
            Assert.Contains(mine, sessions);
            Assert.Null(mine.Intensity);
            Assert.Equal(shown.Count + 1, app.ItemCount("trainigSessionRecycler"));

            app.Tap("trainigSessionRecycler", 0);
            app.Slide("seeker_bar", 6);
            Assert.Equal("6", app.Text("caption_seek_bar_value"));
            app.Tap("save_button");
            Assert.Empty(app.Dialogs);
            Assert.DoesNotContain(sessions, s => s.Id == mine.Id);
            Assert.Equal(shown.Count, app.ItemCount("trainigSessionRecycler"));
            Assert.Equal(shown[0].Date.ToString("dd-MM-yyyy"), app.Text("date_label", 0));

            var rated = shown.FindIndex(s => s.Intensity != null);
            app.Tap("trainigSessionRecycler", rated);
            Assert.True(app.IsShown("close_button"));
            Assert.False(app.IsShown("seeker_bar_content"));
            var bar = app.Find<SeekBar>("caption_seek_bar_seek_bar");
            Assert.Equal(shown[rated].Intensity, app.Run(() => bar.Progress));
            Assert.False(app.Run(() => bar.Enabled));
            app.Tap("close_button");
            Assert.Empty(app.Dialogs);

            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// The seven days up to today as the chart prints them, 0 where the server has no value.
        /// </summary>
        private static string Week(Func<DateTime, double?> value)
        {
            return string.Join(", ", Enumerable.Range(0, 7).Select(i => DateTime.Today.AddDays(i - 6))
                .Select(d => d.ToString("dd-MM", CultureInfo.InvariantCulture) + ": " + ((float)value(d).GetValueOrDefault()).ToString("0.##", CultureInfo.InvariantCulture)));
        }

        private static string[] ChartLines(AndroidHost.Host app, string id)
        {
            var chart = app.Find<DashboardLineChart>(id);
            return app.Run(() => Enumerable.Range(0, chart.ChildCount).Select(i => ((TextView)chart.GetChildAt(i)).Text).ToArray());
        }

        private static int MarkerColor(AndroidHost.Host app, int row)
        {
            var marker = app.Find<View>("color_marker", row);
            return app.Run(() => marker.BackgroundTintList.DefaultColor);
        }
    }
}
