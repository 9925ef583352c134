/*
 * Health screen within the menu-based activity family. OnCreate sets the layout and title and
 * binds the view model's IsLoading to the loading view's visibility. The data reloads each time
 * the screen is resumed, so returning to it refreshes the content. The binding list is built in
 * OnCreate and detached and cleared in OnDestroy.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using Android.Content;
using Android.Content.PM;
using FFImageLoading;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HealthActivity : MenuActivity, IDataContext<HealthViewModel>
    {
        /// <summary>
        /// Filled by SetBindings in OnCreate. OnDestroy walks it to detach each binding, so it must
        /// be set before the activity can be destroyed.
        /// </summary>
        private List<GalaSoft.MvvmLight.Helpers.Binding> bindings;

        private LinearLayout healthOptionsView;
        private LinearLayout syncHealthOption;
        private TextView lastHealthUpdate;

        public HealthViewModel ViewModel => ViewModelLocator.Get<HealthViewModel>();

        /// <summary>
        /// Views are looked up on first access and cached. They are valid only after SetContentView
        /// has run.
        /// </summary>
        public LinearLayout HealthOptionsView => healthOptionsView
            ?? (healthOptionsView = FindViewById<LinearLayout>(Resource.Id.health_options));

        public LinearLayout SyncHealthOption => syncHealthOption
            ?? (syncHealthOption = FindViewById<LinearLayout>(Resource.Id.health_option_sync));

        public TextView LastHealthUpdate => lastHealthUpdate
            ?? (lastHealthUpdate = FindViewById<TextView>(Resource.Id.health_last_update));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_health);

            SupportActionBar.SetTitle(Resource.String.health_title);

            SetBindings();
        }

        /// <summary>
        /// Because this is async void, OnResume returns before loading ends. Meanwhile the
        /// IsLoading binding keeps the loading view shown.
        /// </summary>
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
        }

        private void SetBindings()
        {
            // ShowIfTrue makes the loading view visible while IsLoading is true.
            bindings = new List<GalaSoft.MvvmLight.Helpers.Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
            };
        }
    }
}
