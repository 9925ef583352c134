using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using GalaSoft.MvvmLight.Ioc;
using Stubs.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// The Coach app on the Android host, against the stub server on a free loopback port. One app
    /// per process (SimpleIoc is static), so the tests share it; the sign-in runs once, and the
    /// screens before and after it are kept for the sign-in test.
    /// </summary>
    public static class CoachApp
    {
        public const string CoachAccountId = "a0000000-0000-0000-0000-000000000001";

        private static readonly Lazy<AndroidHost.Host> host = new Lazy<AndroidHost.Host>(Start);

        public static StubServer Server { get; private set; }

        public static string LoginScreen { get; private set; }

        public static string ScreenAfterSignIn { get; private set; }

        /// <summary>
        /// The running app, signed in as the coach account.
        /// </summary>
        public static AndroidHost.Host SignedIn => host.Value;

        private static AndroidHost.Host Start()
        {
            Server = StubServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("TELVALIN_SERVICE_URL", Server.BaseAddress);
            Environment.SetEnvironmentVariable("TELVALIN_AUTHORITY", Server.BaseAddress);

            var app = AndroidHost.Host.Start("TelvaLin.Coach.Droid");
            LoginScreen = app.Screen();
            ScreenAfterSignIn = app.Tap("buttonLogin");
            return app;
        }

        /// <summary>
        /// Opens Home again as the sign-in does, so it loads its data afresh.
        /// </summary>
        public static string ReopenHome()
        {
            var app = host.Value;
            app.Run(() => SimpleIoc.Default.GetInstance<INavigationService>().NavigateTo("HomeView", NavigationStackModeEnum.New));
            app.WaitIdle();
            return app.Screen();
        }

        /// <summary>
        /// Taps the toolbar's action view that shows the text twice in one go, before the main
        /// thread runs anything queued by the first tap, as a quick double tap does.
        /// </summary>
        public static void DoubleTapAction(AndroidHost.Host app, string text)
        {
            app.Run(() =>
            {
                var views = new Stack<View>(new[] { app.Find("toolbar") });
                while (!(views.Peek() is TextView label && label.Text == text))
                {
                    var view = views.Pop();
                    foreach (var child in Enumerable.Range(0, (view as ViewGroup)?.ChildCount ?? 0)) views.Push(((ViewGroup)view).GetChildAt(child));
                }
                views.Peek().PerformClick();
                views.Peek().PerformClick();
            });
            app.WaitIdle();
        }

        /// <summary>
        /// Scrolls the list until all its items are in view.
        /// </summary>
        public static void ShowAll(AndroidHost.Host app, string list)
        {
            while (app.Run(() => app.Find<RecyclerView>(list).ChildCount) < app.ItemCount(list))
            {
                app.Scroll(list);
            }
        }
    }
}
