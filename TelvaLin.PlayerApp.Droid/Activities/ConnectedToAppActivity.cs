/*
 * Shows a full-screen, portrait-only screen with an action bar and an up button, which shows what
 * the player is connected to and offers a button to manage that connection. OnCreate loads the
 * view model's data, then binds the loading indicator and the connected-app text to the view model
 * and attaches the button's command. OnDestroy detaches those bindings. Views are looked up lazily
 * and cached on first access.
 */
using System;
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
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConnectedToAppActivity : BaseActivity, IDataContext<ConnectedToAppViewModel>
    {
        private List<Binding> bindings;
        private TextView connectedToApp;
        private Button manageConnectionButton;
        
        public ConnectedToAppViewModel ViewModel
        {
            // The view model is fetched from the locator on every access rather than being held in
            // a field.
            get => ViewModelLocator.Get<ConnectedToAppViewModel>();
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_connected_to_app);

            AppBarLayout.Visibility = ViewStates.Visible;

            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.connectedToApp_title);

            ViewModel.LoadData();

            // The bindings list is only created here, and OnDestroy iterates it, so teardown
            // depends on OnCreate having reached this call.
            SetBindings();
            SetCommands();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var binding in bindings)
            {
                // Detaching stops the view-model properties from driving views after the activity
                // is gone.
                binding.Detach();
            }

            bindings.Clear();

            ManageConnectionButton.Dispose();
        }

        protected void SetBindings()
        {
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.ConnectedToApp, () => ConnectedToApp.Text)
            };
        }

        protected void SetCommands()
        {
            ManageConnectionButton.SetCommand(BaseActivity.CLICK_EVENT, ViewModel.ManageConnectionCommand);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only the up/home item runs BackCommand, yet true is returned for every item, so no
            // selection ever falls through to base handling.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }

            return true;
        }

        public TextView ConnectedToApp
        {
            // The first access finds the view and stores it in the field, and later accesses reuse
            // it.
            get => connectedToApp ?? (connectedToApp = FindViewById<TextView>(Resource.Id.activity_connectedToApp_connectedToAppCompany));
        }

        public Button ManageConnectionButton
        {
            get => manageConnectionButton ?? (manageConnectionButton = FindViewById<Button>(Resource.Id.activity_connectedToApp_manageConnection));
        }
    }
}
