/*
 * Profile screen that reuses ProfileActivity and, after the base setup, gives its view model a
 * Custom Tabs browser bound to this activity; the view model must be a BraraDorProfileViewModel,
 * since the cast otherwise yields null.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using BELDEREN.Common.Droid.Activities;
using System.Linq.Expressions;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.nobarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BraraDorProfileActivity : ProfileActivity
    {
        public BraraDorProfileViewModel BraraDorViewModel => ViewModel as BraraDorProfileViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            BraraDorViewModel.ClientOptions.Browser = new Browsers.CustomTabsBrowser(this);
        }
    }
}
