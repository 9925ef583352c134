using Android.App;
using System;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "braradorplayer",
        DataHost = "callback")]
    public class OidcCallbackActivity : Activity
    {
        public static event Action<string> Callbacks;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The activity only relays the link and shows nothing, so it finishes at once;
            // Intent.DataString is still readable after Finish. With no subscribers, the link is
            // dropped.
            Finish();
            Callbacks?.Invoke(Intent.DataString);
        }
    }
}
