using System;
using System.Linq;
using BELDEREN.Common.Droid.Widgets;
using Xunit;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// The Coach's jobs from the start, as a user does them on the Android host.
    /// </summary>
    public class CoachJobTests
    {
        /// <summary>
        /// C1: the login button goes through the provider's sign-in and lands on Home, titled with
        /// the account's first name.
        /// </summary>
        [Fact]
        public void C1_SignInLandsOnHomeWithTheFirstName()
        {
            var app = CoachApp.SignedIn;

            Assert.Contains("buttonLogin", CoachApp.LoginScreen);
            Assert.Contains("== HomeActivity \"Hello, Marta\"", CoachApp.ScreenAfterSignIn);
        }

        /// <summary>
        /// C2: Home shows today's date, the sessions and games of the server, the notification
        /// badge and the bottom bar; a game without a crest shows no logo on its card; without
        /// sessions it says there are none.
        /// </summary>
        [Fact]
        public void C2_DashboardShowsSessionsGamesAndBadge()
        {
            var app = CoachApp.SignedIn;
            CoachApp.ReopenHome();
            var errors = app.Errors.Count;

            Assert.Contains(DateTime.Now.ToString("MMMM"), app.Text("trainingDateTextView"));
            Assert.Contains(DateTime.Now.ToString("yyyy"), app.Text("trainingDateTextView"));
            Assert.True(app.ItemCount("trainingSessionsRecyclerView") > 1);
            Assert.True(app.ItemCount("nextGamesRecyclerView") > 1);
            Assert.Equal("Under-19 A", app.Text("homeTeamNameTextView", 0));
            Assert.True(app.IsShown("trainingSessionsRecyclerView"));
            Assert.False(app.IsShown("noTrainingSessionsTextView"));
            Assert.True(app.IsShown("badgeImageView"));
            Assert.True(app.IsShown("bottom_navigation"));

            var games = CoachApp.Server.Store.Games.Select(g => g.Game).ToList();
            var crests = games.Select(g => g.HomeTeamSymbol).ToList();
            games.ForEach(g => g.HomeTeamSymbol = null);
            try
            {
                // Back from the notifications, Home loads again into the cards it shows.
                app.Menu("item_notifications");
                app.Back();
                Assert.Null(app.Run(() => app.Find<BindableImageView>("homeLogoImageView").ImageUrl));
                Assert.NotNull(app.Run(() => app.Find<BindableImageView>("awayLogoImageView").ImageUrl));
            }
            finally
            {
                for (var i = 0; i < games.Count; i++) games[i].HomeTeamSymbol = crests[i];
            }

            CoachApp.Server.Store.RemoveTrainingSessions(CoachApp.CoachAccountId);
            var screen = CoachApp.ReopenHome();

            Assert.Equal(0, app.ItemCount("trainingSessionsRecyclerView"));
            Assert.True(app.IsShown("noTrainingSessionsTextView"));
            Assert.Contains("No training sessions", screen);
            Assert.Equal(errors, app.Errors.Count);
        }
    }
}
