using Android.App;
using Android.OS;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.Browsers;
using BELDEREN.Common.Droid.Activities;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.nobarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BraraDorProfileActivity: ProfileActivity
    {
        /// <summary>
        /// Profile screen reusing ProfileActivity, only swapping in the Custom Tabs browser for the
        /// BraraDor view model.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // Fails with a null reference if the base view model is not a BraraDorProfileViewModel.
            BraraDorViewModel.ClientOptions.Browser = new CustomTabsBrowser(this);
        }

        public BraraDorProfileViewModel BraraDorViewModel => ViewModel as BraraDorProfileViewModel;
    }
}
