/*
 * Builds the second connection screen from HealthConnectStepTwoViewModel, with the same lifecycle
 * as step one. It loads the data, binds a single text, and wires the close button to CloseCommand.
 * OnDestroy detaches the binding list, and Home runs BackCommand.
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
using GalaSoft.MvvmLight.Helpers;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    /// <summary>
    /// Second step of connecting the health platform: tells that the app is now connected; closing
    /// it opens the connection's management.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HealthConnectStepTwoActivity : BaseActivity, IDataContext<HealthConnectStepTwoViewModel>
    {
        #region Variables
        /// <summary>
        /// Filled in OnCreate and emptied in OnDestroy after each binding is detached.
        /// </summary>
        private List<Binding> bindings;
        private TextView isNowConnectedToApp;
        private Button closeButton;
        #endregion

        #region Properties
        /// <summary>
        /// Each access asks the locator, so no reference is held between calls.
        /// </summary>
        public HealthConnectStepTwoViewModel ViewModel => ViewModelLocator.Get<HealthConnectStepTwoViewModel>();

        /// <summary>
        /// The view is found lazily and kept once it is found, which requires the layout to be set
        /// first.
        /// </summary>
        public TextView IsNowConnectedToApp => isNowConnectedToApp
            ?? (isNowConnectedToApp = FindViewById<TextView>(Resource.Id.activity_healthConnectStepTwo_isNowConnectedToApp));

        public Button CloseButton => closeButton
            ?? (closeButton = FindViewById<Button>(Resource.Id.activity_healthConnectStepTwo_close));
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout is set before the bindings and the command, which look up their views
            // through the properties.
            SetContentView(Resource.Layout.activity_health_connect_step_two);

            AppBarLayout.Visibility = ViewStates.Visible;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.healthConnect_title);

            ViewModel.LoadData();

            // A one-way binding, so the text follows the view model's IsNowConnectedToApp whenever
            // it changes.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsNowConnectedToApp, () => IsNowConnectedToApp.Text)
            };
            // What happens on close is left to the view model's CloseCommand.
            CloseButton.SetCommand(CLICK_EVENT, ViewModel.CloseCommand);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The binding is detached so that the view model no longer writes to this activity's
            // views.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();

            CloseButton.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Up runs BackCommand; the method returns true for every item, including ones that are
            // not Home.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }
            return true;
        }
        #endregion
    }
}
