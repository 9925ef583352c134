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
    /// The health connection: when its data last reached the server, syncing it now, and managing
    /// the connection. Back returns to the profile, past the connection steps.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ManageConnectionsActivity : BaseActivity, IDataContext<ManageConnectionsViewModel>
    {
        #region Variables
        private List<Binding> bindings;
        private TextView lastUpdate;
        private Button syncButton;
        private Button manageConnectionButton;
        #endregion

        #region Properties
        public ManageConnectionsViewModel ViewModel => ViewModelLocator.Get<ManageConnectionsViewModel>();

        public TextView LastUpdate => lastUpdate
            ?? (lastUpdate = FindViewById<TextView>(Resource.Id.activity_manageConnections_lastUpdate));

        public Button SyncButton => syncButton
            ?? (syncButton = FindViewById<Button>(Resource.Id.activity_manageConnections_sync));

        public Button ManageConnectionButton => manageConnectionButton
            ?? (manageConnectionButton = FindViewById<Button>(Resource.Id.activity_manageConnections_manageConnection));
        #endregion

        #region Lifecycle
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_manage_connections);

            AppBarLayout.Visibility = ViewStates.Visible;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.healthConnect_title);

            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.LastUpdateHealthLabel, () => LastUpdate.Text)
            };
            SyncButton.SetCommand(CLICK_EVENT, ViewModel.HealthSyncCommand);
            ManageConnectionButton.SetCommand(CLICK_EVENT, ViewModel.ManageConnectionCommand);
        }

        protected override async void OnResume()
        {
            base.OnResume();
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();

            SyncButton.Dispose();
            ManageConnectionButton.Dispose();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.NavigateBack();
            }
            return true;
        }

        public override void OnBackPressed()
        {
            ViewModel.NavigateBack();
        }
        #endregion
    }
}
