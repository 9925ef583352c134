/*
 * Receives the browser redirect that matches the scheme and host in its intent filter, closes
 * itself at once and passes the redirect's data string to every handler subscribed to the static
 * Callbacks event.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    [IntentFilter(new[] { "android.intent.action.VIEW" },
        Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" },
        DataHost = "callback",
        DataScheme = "braradorcoach")]
    public class OidcCallbackActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            Finish();
            Callbacks?.Invoke(Intent.DataString);
        }

        public static event Action<string> Callbacks;
    }
}
