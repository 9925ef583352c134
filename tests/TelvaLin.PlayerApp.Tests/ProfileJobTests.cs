using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Widgets;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player's profile and communication centre, opened from Home's avatar and bell.
    /// </summary>
    public class ProfileJobTests
    {
        /// <summary>
        /// P2: the avatar opens the profile with the greeting, the photo and the version, and the
        /// change-password and connections options; change password shows the provider's page;
        /// Close returns to Home; the photo is round at the first and the second visit; Logout
        /// returns to the login screen alone, and signing in again lands on Home. With the provider
        /// out of reach, Logout still signs out and signing in stays on the login screen.
        /// </summary>
        [Fact]
        public void P2_ProfileShowsTheUserAndLogoutSignsOut()
        {
            var app = PlayerApp.SignedIn;
            PlayerApp.ReopenHome();
            var account = PlayerApp.Account;

            app.Menu("menu_profile");

            Assert.Equal("BraraDorProfileActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Hello, " + account.FirstName, app.Text("salutation_message"));
            Assert.Contains("/api/Files/Get?fileToken=" + account.Photo.Token + "&", app.Find<BindableImageView>("user_profile_photo").ImageUrl);
            Assert.True(ShowsRoundPhoto(app));
            Assert.Equal("Version 1.0", app.Text("version_label"));
            Assert.True(app.IsShown("change_password_option"));
            Assert.True(app.IsShown("connections_options_view"));
            Assert.False(app.IsShown("fingerprint_config_option"));
            Assert.False(app.IsShown("documents_options_view"));

            app.Tap("change_password_option");
            Assert.Equal(PlayerApp.Server.BaseAddress + "/account/changepassword", app.BrowserUrl);
            app.Back();

            app.Tap("close_button");
            Assert.Equal("HomeActivity", app.CurrentActivity.GetType().Name);

            app.Menu("menu_profile");
            Assert.True(ShowsRoundPhoto(app));
            app.Tap("logout_option");
            Assert.True(app.WaitUntil(() => app.CurrentActivity?.GetType().Name == "BraraDorLoginActivity"));
            Assert.Single(app.Activities);
            Assert.Null(SettingsManager.Token);
            Assert.Null(SettingsManager.UserName);

            app.Tap("login_button_login");
            Assert.True(app.WaitUntil(() => app.CurrentActivity?.GetType().Name == "HomeActivity"));
            Assert.Single(app.Activities);
            Assert.Contains(account.FirstName, app.Title);
            Assert.NotNull(SettingsManager.Token);

            var login = (BraraDorLoginViewModel)ViewModelLocator.Get<LoginViewModel>();
            var profile = (BraraDorProfileViewModel)ViewModelLocator.Get<ProfileViewModel>();
            var authority = login.ClientOptions.Authority;
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            login.ClientOptions.Authority = profile.ClientOptions.Authority = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
            login.ClientOptions.ProviderInformation = profile.ClientOptions.ProviderInformation = null;
            closed.Stop();
            try
            {
                app.Menu("menu_profile");
                app.Tap("logout_option");
                Assert.True(app.WaitUntil(() => app.CurrentActivity?.GetType().Name == "BraraDorLoginActivity"));
                Assert.Null(SettingsManager.Token);
                app.Tap("login_button_login");
                Assert.Equal("BraraDorLoginActivity", app.CurrentActivity.GetType().Name);
                Assert.False(login.IsLoading);
            }
            finally
            {
                login.ClientOptions.Authority = profile.ClientOptions.Authority = authority;
            }
            app.Tap("login_button_login");
            Assert.True(app.WaitUntil(() => app.CurrentActivity?.GetType().Name == "HomeActivity"));
            Assert.Empty(app.Errors);
        }

        /// <summary>
        /// P3: the bell opens the account's notifications from the server, newest first; back
        /// returns to Home.
        /// </summary>
        [Fact]
        public void P3_BellListsTheNotificationsNewestFirst()
        {
            var app = PlayerApp.SignedIn;
            PlayerApp.ReopenHome();
            var stored = PlayerApp.Account.Notifications.OrderByDescending(n => n.Date).ToList();

            app.Menu("menu_notification");

            Assert.Equal("CommunicationCenterActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Notifications", app.Title);
            Assert.Equal(stored.Count, app.ItemCount("notifications_recycler_view"));
            foreach (var i in new[] { 0, stored.Count - 1 })
            {
                Assert.Equal(stored[i].Title, app.Text("notification_title", i));
                Assert.Equal(stored[i].Message, app.Text("notification_message", i));
                Assert.Equal(stored[i].Date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture), app.Text("notification_date", i));
            }

            app.Back();

            Assert.Equal("HomeActivity", app.CurrentActivity.GetType().Name);
            Assert.Empty(app.Errors);
        }

        private static bool ShowsRoundPhoto(AndroidHost.Host app)
        {
            return app.WaitUntil(() => app.Run(() => app.Find<BindableImageView>("user_profile_photo").Drawable?.ToString())?.EndsWith("[CircleTransformation]") == true);
        }
    }
}
