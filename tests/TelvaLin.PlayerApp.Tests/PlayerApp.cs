using System;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Widgets;
using GalaSoft.MvvmLight.Ioc;
using Stubs.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelvaLin.PlayerApp.Tests
{
    /// <summary>
    /// The Player app on the Android host, against the stub server on a free loopback port. One app
    /// per process (SimpleIoc is static), so the tests share it; the sign-in runs once, and the
    /// screens before and after it are kept for the sign-in test.
    /// </summary>
    public static class PlayerApp
    {
        public const string PlayerAccountId = "a0000000-0000-0000-0000-000000000002";

        private static readonly Lazy<AndroidHost.Host> host = new Lazy<AndroidHost.Host>(Start);

        public static StubServer Server { get; private set; }

        public static string LoginScreen { get; private set; }

        public static string ScreenAfterSignIn { get; private set; }

        public static string[] ActivitiesAfterSignIn { get; private set; }

        /// <summary>
        /// The running app, signed in as the player account.
        /// </summary>
        public static AndroidHost.Host SignedIn => host.Value;

        /// <summary>
        /// The player account's records on the server.
        /// </summary>
        public static Account Account => Server.Store.Accounts.Single(a => a.Id == PlayerAccountId);

        private static AndroidHost.Host Start()
        {
            Server = StubServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("TELVALIN_SERVICE_URL", Server.BaseAddress);
            Environment.SetEnvironmentVariable("TELVALIN_AUTHORITY", Server.BaseAddress);

            var app = AndroidHost.Host.Start("TelvaLin.PlayerApp.Droid");
            LoginScreen = app.Screen();
            ScreenAfterSignIn = app.Tap("login_button_login");
            ActivitiesAfterSignIn = app.Activities.Select(a => a.GetType().Name).ToArray();
            return app;
        }

        /// <summary>
        /// Opens Home again as the sign-in does, so it loads its data afresh.
        /// </summary>
        public static string ReopenHome()
        {
            var app = host.Value;
            app.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().NavigateTo("HomeView", NavigationStackModeEnum.Root));
            app.WaitIdle();
            return app.Screen();
        }

        /// <summary>
        /// Opens a top-level screen through the bottom bar (its item ids are the page keys), from
        /// Home when the current screen has no bottom bar.
        /// </summary>
        public static void Open(AndroidHost.Host app, string pageKey)
        {
            if (!app.IsShown("bottom_navigation"))
            {
                ReopenHome();
            }
            app.Tap(pageKey);
            Assert.True(app.WaitUntil(() => app.CurrentActivity.GetType().Name == pageKey.Replace("View", "Activity")));
            app.WaitIdle();
        }

        /// <summary>
        /// Moves the calendar to the day's month, scrolls the day into view and taps it.
        /// </summary>
        public static string SelectDay(AndroidHost.Host app, string calendarId, DateTime day)
        {
            var calendar = app.Find<CalendarView>(calendarId);
            var focused = app.Run(() => calendar.FocusedDate);
            for (var months = (day.Year - focused.Year) * 12 + day.Month - focused.Month; months != 0; months -= Math.Sign(months))
            {
                app.Tap(months > 0 ? "calendar_next_month" : "calendar_previous_month");
            }
            var days = app.Find<RecyclerView>("calendar_days");
            while (app.Run(() => days.FindViewHolderForAdapterPosition(day.Day - 1)) == null)
            {
                app.Scroll("calendar_days");
            }
            return app.Tap("calendar_days", day.Day - 1);
        }

        public static bool Marked(AndroidHost.Host app, DateTime day)
        {
            var days = app.Find<RecyclerView>("calendar_days");
            var marker = AndroidHost.Host.IdOf("calendar_day_event_marker");
            return app.Run(() => days.FindViewHolderForAdapterPosition(day.Day - 1).ItemView.FindViewById(marker).Visibility == ViewStates.Visible);
        }
    }
}
