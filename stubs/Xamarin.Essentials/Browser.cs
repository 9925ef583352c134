// Stand-in for Xamarin.Essentials.Browser (the served package throws on net10.0): on Android it
// shows the page in the device's browser, through a VIEW intent started from the application.
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            // Started from the application, not an activity, so it needs a task of its own.
            intent.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
