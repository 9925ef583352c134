using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using Stubs.Health;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using Xunit;

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player's health screen and its health connection, as a user does them on the Android host.
    /// </summary>
    public class HealthJobTests
    {
        /// <summary>
        /// P15: Health from the bottom bar opens its screen, which loads and ends with the loading
        /// view gone.
        /// </summary>
        [Fact]
        public void P15_HealthOpensAndEndsLoading()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            var viewModel = ViewModelLocator.Get<HealthViewModel>();
            var loading = new List<bool>();
            PropertyChangedEventHandler changed = (sender, e) =>
            {
                if (e.PropertyName == nameof(HealthViewModel.IsLoading))
                    loading.Add(viewModel.IsLoading);
            };

            viewModel.PropertyChanged += changed;
            try
            {
                app.Tap("HealthView");
            }
            finally
            {
                viewModel.PropertyChanged -= changed;
            }

            Assert.Equal("HealthActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Health", app.Title);
            Assert.Equal(new[] { true, false }, loading);
            Assert.False(app.IsShown("loading_view"));
            Assert.Equal(errors, app.Errors.Count);
        }

        /// <summary>
        /// P16: the profile's connections option goes through step one (connect) and step two
        /// (close) to the manage screen with the server's last update; syncing sends the device's
        /// readings from that update to now and the label shows the new date; managing the
        /// connection opens the connected-to-app screen, whose button opens the platform's
        /// settings; back returns to the profile past the steps.
        /// </summary>
        [Fact]
        public void P16_ConnectSyncAndManageTheHealthConnection()
        {
            var app = PlayerApp.SignedIn;
            var errors = app.Errors.Count;
            PlayerApp.ReopenHome();
            var data = PlayerApp.Account.PlayerData;
            var device = Assert.IsType<DeviceHealthService>(SimpleIoc.Default.GetInstance<IHealthService>());
            var settingsOpened = device.SettingsOpened;
            var updates = data.HealthUpdates.Count;
            var previous = data.LastUpdateHealth.LastUpdateDate;
            Assert.True(previous > DateTime.UtcNow.AddDays(-7));

            app.Menu("menu_profile");
            Assert.True(app.IsShown("connections_options_view"));
            app.Tap("connections_option");

            Assert.Equal("HealthConnectStepOneActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Connect to Google Fit", app.Text("activity_healthConnectStepOne_connectToApp"));
            Assert.Contains("Google Fit", app.Text("activity_healthConnectStepOne_consentDescription"));
            app.Tap("activity_healthConnectStepOne_connect");

            Assert.Equal("HealthConnectStepTwoActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("The app is now connected to Google Fit", app.Text("activity_healthConnectStepTwo_isNowConnectedToApp"));
            app.Tap("activity_healthConnectStepTwo_close");

            Assert.Equal("ManageConnectionsActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Last update: " + previous.ToString("dd-MM-yyyy HH:mm"), app.Text("activity_manageConnections_lastUpdate"));

            app.Tap("activity_manageConnections_sync");
            Assert.Equal(updates + 1, data.HealthUpdates.Count);
            var sent = data.HealthUpdates.Last();
            Assert.Equal(previous, sent.StartDate);
            var days = (DateTime.UtcNow.Date - previous.Date).Days + 1;
            Assert.Equal(Enumerable.Range(0, days).Select(i => previous.Date.AddDays(i)), sent.Days.Select(d => d.Date));
            Assert.Single(app.Dialogs);
            app.Tap("button1");
            Assert.Empty(app.Dialogs);
            Assert.Equal(sent.EndDate, data.LastUpdateHealth.LastUpdateDate);
            Assert.Equal("Last update: " + sent.EndDate.ToString("dd-MM-yyyy HH:mm"), app.Text("activity_manageConnections_lastUpdate"));

            app.Tap("activity_manageConnections_manageConnection");
            Assert.Equal("ConnectedToAppActivity", app.CurrentActivity.GetType().Name);
            Assert.Equal("Connected to Google Fit", app.Text("activity_connectedToApp_connectedToAppCompany"));
            app.Tap("activity_connectedToApp_manageConnection");
            Assert.Equal(settingsOpened + 1, device.SettingsOpened);

            app.Back();
            Assert.Equal("ManageConnectionsActivity", app.CurrentActivity.GetType().Name);
            app.Back();
            Assert.Equal(new[] { "HomeActivity", "BraraDorProfileActivity" }, app.Activities.Select(a => a.GetType().Name));
            Assert.Equal(errors, app.Errors.Count);
        }
    }
}
