/*
 * Builds the first connection screen from HealthConnectStepOneViewModel. After the layout is set
 * and the view model loaded, it binds the loading indicator and two texts and wires the connect
 * button to ConnectCommand. The bindings are kept in a list so that OnDestroy can detach them. The
 * Home button runs the view model's BackCommand.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using GalaSoft.MvvmLight.Helpers;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    /// <summary>
    /// First step of connecting the health platform: what the app will read, and the button that
    /// asks for the connection.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HealthConnectStepOneActivity : BaseActivity, IDataContext<HealthConnectStepOneViewModel>
    {
        #region Variables
        /// <summary>
        /// Created in SetBindings; OnDestroy detaches every entry and clears it.
        /// </summary>
        private List<Binding> bindings;
        private TextView connectToApp;
        private TextView consentDescription;
        private Button connectButton;
        #endregion

        #region Properties
        /// <summary>
        /// Resolved from the locator on each access rather than stored in the activity.
        /// </summary>
        public HealthConnectStepOneViewModel ViewModel => ViewModelLocator.Get<HealthConnectStepOneViewModel>();

        /// <summary>
        /// The lookup is cached after the first call that finds the view. A null result is not
        /// stored, so a call made before SetContentView would look again later.
        /// </summary>
        public TextView ConnectToApp => connectToApp
            ?? (connectToApp = FindViewById<TextView>(Resource.Id.activity_healthConnectStepOne_connectToApp));

        public TextView ConsentDescription => consentDescription
            ?? (consentDescription = FindViewById<TextView>(Resource.Id.activity_healthConnectStepOne_consentDescription));

        public Button ConnectButton => connectButton
            ?? (connectButton = FindViewById<Button>(Resource.Id.activity_healthConnectStepOne_connect));
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before SetBindings and SetCommand, since the view properties
            // look their views up in it.
            SetContentView(Resource.Layout.activity_health_connect_step_one);

            AppBarLayout.Visibility = ViewStates.Visible;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.healthConnect_title);

            // The data is loaded before the bindings are created.
            ViewModel.LoadData();

            SetBindings();
            // A tap on the connect button runs ConnectCommand through the CLICK_EVENT of
            // BaseActivity.
            ConnectButton.SetCommand(CLICK_EVENT, ViewModel.ConnectCommand);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The bindings are detached so that the view model stops updating this activity's
            // views.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();

            ConnectButton.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Up navigation goes through the view model's BackCommand instead of the default
            // handling. Every item returns true, so no item reaches the base handler.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }
            return true;
        }
        #endregion

        #region Methods
        private void SetBindings()
        {
            // ShowIfTrue maps IsLoading to the Visibility of the LoadingView from BaseActivity.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.ConnectToApp, () => ConnectToApp.Text),
                this.SetBinding(() => ViewModel.ConnectionConsentDescription, () => ConsentDescription.Text)
            };
        }
        #endregion
    }
}
