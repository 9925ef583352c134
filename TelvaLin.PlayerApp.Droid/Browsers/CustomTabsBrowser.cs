/*
 * Browser for the OIDC client that opens the start URL in a Chrome Custom Tab and completes when
 * OidcCallbackActivity reports the redirect. InvokeAsync subscribes a one-shot handler to the
 * static Callbacks event before launching the tab, and that handler unsubscribes itself and
 * returns the callback URL as the browser response.
 */
using Android.App;
using AndroidX.Browser.CustomTabs;
using TelvaLin.PlayerApp.Droid.Activities;
using IdentityModel.OidcClient.Browser;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using AndroidColor = Android.Graphics.Color;

namespace TelvaLin.PlayerApp.Droid.Browsers
{
    public class CustomTabsBrowser : IBrowser
    {
        private readonly Activity                context;
        private readonly CustomTabsActivityManager manager;

        public CustomTabsBrowser(Activity context)
        {
            this.context = context;
            manager = new CustomTabsActivityManager(context);
        }

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var task = new TaskCompletionSource<BrowserResult>();

            CustomTabsIntent intent = new CustomTabsIntent.Builder(manager.Session)
                .SetToolbarColor(AndroidColor.Rgb(255, 255, 255))
                .SetShowTitle(true)
                .EnableUrlBarHiding()
                .Build();

            // NoHistory keeps the tab out of the back stack once the user leaves it.
            intent.Intent.AddFlags(Android.Content.ActivityFlags.NoHistory);

            // Declared before it is assigned so the lambda can remove itself from the event.
            Action<string> callback = null!;
            callback = (url) =>
            {
                OidcCallbackActivity.Callbacks -= callback;
                task.SetResult(new BrowserResult { Response = url });
            };

            OidcCallbackActivity.Callbacks += callback;

            intent.LaunchUrl(context, Android.Net.Uri.Parse(options.StartUrl));

            return task.Task;
        }
    }
}
