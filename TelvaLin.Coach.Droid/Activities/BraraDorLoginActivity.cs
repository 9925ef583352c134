/*
 * Hosts the launcher login screen: it plugs a Custom Tabs browser into the login view model's
 * client options, binds the view model's loading flag to the loading view, and wires the login
 * button to the view model's login command. The bindings made in OnCreate are detached in
 * OnDestroy, and OnResume clears the loading flag each time the screen comes back.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.Browsers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;
using Button = Android.Widget.Button;

namespace TelvaLin.Coach.Droid.Activities
{
    /// <summary>
    /// Login screen; the shared LoginViewModel instance is cast, so ViewModel is null if the
    /// registered instance is not a BraraDorLoginViewModel.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.nobarviews", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true)]
    public class BraraDorLoginActivity : BaseActivity, IDataContext<BraraDorLoginViewModel>
    {
        /// <summary>
        /// Holds the bindings created in SetBindings so OnDestroy can detach them; it is null until
        /// OnCreate runs.
        /// </summary>
        private List<Binding> bindings;
        private Button buttonLogin;

        public BraraDorLoginViewModel ViewModel => ViewModelLocator.Get<LoginViewModel>() as BraraDorLoginViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(TelvaLin.Coach.Droid.Resource.Layout.activity_login);
            
            // Set before the commands are wired, so the login command started from the button
            // opens its pages in a Custom Tabs browser tied to this activity.
            ViewModel.ClientOptions.Browser = new CustomTabsBrowser(this);
            
            SetBindings();
            SetCommands();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Through the binding, this hides the loading view whenever the activity returns to
            // the foreground.
            ViewModel.IsLoading = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var binding in bindings)
            {
                binding.Detach();
            }

            bindings.Clear();

            ButtonLogin.Dispose();
        }

        private void SetBindings()
        {
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void SetCommands()
        {
            ButtonLogin.SetCommand(CLICK_EVENT, ViewModel.CoachLoginAppCommand);
        }

        
        public Button ButtonLogin => buttonLogin ?? (buttonLogin = FindViewById<Button>(Resource.Id.buttonLogin));
    }
}
