// Stand-in for the device's browser (the host's part): a Custom Tab fetches the URL and follows redirects back into the app.
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Android.StandIn
{
    /// <summary>
    /// Fetches a URL over HTTP, following redirects itself; a redirect to a scheme other than http(s)
    /// is handed to the app as a VIEW intent (how a sign-in callback arrives). A page that does not
    /// redirect stays in front of the app until back.
    /// </summary>
    internal static class Browser
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            AllowAutoRedirect = false,
            UseCookies = true,
            CookieContainer = new CookieContainer(),
        });

        internal static string Url { get; private set; }

        internal static string Page { get; private set; }

        internal static void Open(string url)
        {
            AppRuntime.BrowserInFront = true;
            MainThread.Post(AppRuntime.StopTop);
            Url = url;
            Page = "loading";
            MainThread.BackgroundStarted();
            Task.Run(async () =>
            {
                try
                {
                    // Follows at most 30 redirects and only reads the status line and title, while
                    // a real browser renders the page and runs its scripts, so a scripted
                    // navigation or a tapped link never reaches the app here.
                    for (var hops = 0; hops < 30; hops++)
                    {
                        using (var response = await client.GetAsync(url).ConfigureAwait(false))
                        {
                            var code = (int)response.StatusCode;
                            var location = response.Headers.Location;
                            if (code >= 300 && code < 400 && location != null)
                            {
                                var next = location.IsAbsoluteUri ? location : new Uri(new Uri(url), location);
                                var text = next.IsAbsoluteUri ? next.OriginalString : next.ToString();
                                if (next.Scheme == Uri.UriSchemeHttp || next.Scheme == Uri.UriSchemeHttps)
                                {
                                    url = next.AbsoluteUri;
                                    continue;
                                }
                                MainThread.Post(() =>
                                {
                                    Url = text;
                                    // Only this app's activities can take the redirect, while on
                                    // Android any installed app with a matching browsable filter
                                    // could.
                                    if (AppRuntime.DeliverFromBrowser(text))
                                    {
                                        Close();
                                    }
                                    else
                                    {
                                        Page = "cannot open " + text;
                                    }
                                });
                                return;
                            }
                            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var title = Regex.Match(body, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                            var shown = code + " " + response.ReasonPhrase + (title.Success ? " \"" + title.Groups[1].Value.Trim() + "\"" : string.Empty);
                            var finalUrl = url;
                            MainThread.Post(() =>
                            {
                                Url = finalUrl;
                                Page = shown;
                            });
                            return;
                        }
                    }
                    MainThread.Post(() => Page = "too many redirects");
                }
                catch (Exception e)
                {
                    MainThread.Post(() => Page = "error: " + e.Message);
                }
                finally
                {
                    MainThread.BackgroundCompleted();
                }
            });
        }

        internal static void Close()
        {
            Url = null;
            Page = null;
        }
    }
}
