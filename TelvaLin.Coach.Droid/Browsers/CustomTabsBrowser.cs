/*
 * Implements the OIDC client's browser by opening the start address in a Chrome Custom Tab and
 * completing the returned task when OidcCallbackActivity reports the redirect. The callback is a
 * local function subscribed to the static event just before the launch. It unsubscribes itself
 * first, so it runs once and the task result is set only once.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using AndroidX.Browser.CustomTabs;
using TelvaLin.Coach.Droid.Activities;
using IdentityModel.OidcClient.Browser;
using Color = Android.Graphics.Color;
using Uri = Android.Net.Uri;

namespace TelvaLin.Coach.Droid.Browsers
{
    public class CustomTabsBrowser : IBrowser
    {
        private readonly Activity context;
        private readonly CustomTabsActivityManager manager;

        public CustomTabsBrowser(Activity context)
        {
            this.context = context;
            manager = new CustomTabsActivityManager(context);
        }

        public Task<BrowserResult> InvokeAsync(
            BrowserOptions options,
            CancellationToken cancellationToken = new CancellationToken())
        {
            var task = new TaskCompletionSource<BrowserResult>();
            // The builder is tied to the manager's session; the toolbar is white, shows the page
            // title and hides the address bar on scroll.
            var customTabsIntent = new CustomTabsIntent.Builder(manager.Session)
                .SetToolbarColor(Color.Rgb(255, 255, 255))
                .SetShowTitle(true)
                .EnableUrlBarHiding()
                .Build();

            customTabsIntent.Intent.AddFlags(ActivityFlags.NewTask);

            void Callback(string url)
            {
                OidcCallbackActivity.Callbacks -= Callback;

                task.SetResult(new BrowserResult
                {
                    Response = url
                });
            }

            OidcCallbackActivity.Callbacks += Callback;

            customTabsIntent.LaunchUrl(context, Uri.Parse(options.StartUrl));

            return task.Task;
        }
    }
}
