/*
 * Login screen launched as the app's entry activity. On creation it inflates the layout, gives the
 * shared login view model a Custom Tabs browser tied to this activity, binds the view model's
 * loading flag to the loading view, and routes login button clicks to the coach login command.
 * OnResume clears the loading flag, and OnDestroy detaches and drops the bindings made in
 * OnCreate.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.Core;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.nobarviews", ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = true)]
    public class BraraDorLoginActivity : BaseActivity, IDataContext<BraraDorLoginViewModel>
    {
        /// <summary>
        /// Keeps the bindings alive for the activity's lifetime; filled by SetBindings in OnCreate
        /// and emptied in OnDestroy.
        /// </summary>
        private List<Binding> bindings;

        private Button buttonLogin;

        /// <summary>
        /// This assumes the locator's LoginViewModel is a BraraDorLoginViewModel; if it is not,
        /// the cast yields null and every member access on ViewModel throws.
        /// </summary>
        public BraraDorLoginViewModel ViewModel => BELDEREN.Common.Core.ViewModelLocator.Get<LoginViewModel>() as BraraDorLoginViewModel;
        /// <summary>
        /// Looks the button up once on first access and caches it in buttonLogin.
        /// </summary>
        public Button ButtonLogin => buttonLogin ?? (buttonLogin = FindViewById<Button>(Resource.Id.login_button_login));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.BelderenLoginActivity);
            // Each new activity instance gives the shared view model a browser bound to itself,
            // replacing any browser set by an earlier instance.
            ViewModel.ClientOptions.Browser = new Browsers.CustomTabsBrowser(this);
            SetBindings();
            SetCommands();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Hides the loading view whenever the screen comes back to the foreground, including
            // after returning from another activity.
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
            // ShowIfTrue maps IsLoading true to a visible LoadingView and false to a hidden one.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility, BindingMode.Default)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void SetCommands()
        {
            ButtonLogin.SetCommand(CLICK_EVENT, ViewModel.CoachLoginAppCommand);
        }
    }
}
