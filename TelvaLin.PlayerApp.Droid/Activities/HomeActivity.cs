/*
 * Shows a home dashboard with two line charts, a loading indicator and two action-bar items, all
 * driven by a HomeViewModel obtained from ViewModelLocator. OnCreate sets the layout, calls the
 * view model's synchronous LoadData, sets the title from SalutationMessage, creates the bindings
 * and wires the click commands. OnStart then awaits LoadDataAsync and passes the resulting
 * statistics to the charts. OnCreateOptionsMenu appends the badge binding to the list that
 * SetBindings created, so it relies on OnCreate having run first. OnDestroy unhooks the menu click
 * handlers and detaches every stored binding.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using FFImageLoading;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Widgets;
using BELDEREN.Common.Droid;
using TelvaLin.PlayerApp.Droid.Widgets;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using Android.Widget;
using AndroidX.Core.Content;
using GalaSoft.MvvmLight.Command;
using FFImageLoading.Transformations;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HomeActivity : MenuActivity, IDataContext<HomeViewModel>
    {
        /// <summary>
        /// Holds every binding this activity makes so that OnDestroy can detach them. SetBindings
        /// creates the list and OnCreateOptionsMenu adds to it.
        /// </summary>
        List<Binding> bindings;

        /// <summary>
        /// The menu items are kept so the action-view click handlers can forward the matching item
        /// to OnOptionsItemSelected, and so OnDestroy can unsubscribe from them.
        /// </summary>
        IMenuItem notificationMenuItem;
        IMenuItem profileMenuItem;

        private ImageView NotificationBadge { get; set; }

        private LinearLayout trainingLinearLayout;
        /// <summary>
        /// Each view property looks up its view by a fixed integer ID on first access and caches it
        /// in the backing field, so later reads skip FindViewById.
        /// </summary>
        public LinearLayout TrainingLinearLayout => trainingLinearLayout ?? (trainingLinearLayout = FindViewById<LinearLayout>(2131362217));

        private TextView trainingDateTextView;
        public TextView TrainingDateTextView => trainingDateTextView ?? (trainingDateTextView = FindViewById<TextView>(2131362566));

        private ImageView trainingInfoImageView;
        public ImageView TrainingInfoImageView => trainingInfoImageView ?? (trainingInfoImageView = FindViewById<ImageView>(2131362193));

        private DashboardLineChart trainingChartView;
        public DashboardLineChart TrainingChartView => trainingChartView ?? (trainingChartView = FindViewById<DashboardLineChart>(2131362024));
        #region Wellbeing componenets
        private LinearLayout wellbeingLinearLayout;
        public LinearLayout WellbeingLinearLayout => wellbeingLinearLayout ?? (wellbeingLinearLayout = FindViewById<LinearLayout>(2131362219));

        private TextView wellbeingDateTextView;
        public TextView WellbeingDateTextView => wellbeingDateTextView ?? (wellbeingDateTextView = FindViewById<TextView>(2131362568));

        private ImageView wellbeingInfoImageView;
        public ImageView WellbeingInfoImageView => wellbeingInfoImageView ?? (wellbeingInfoImageView = FindViewById<ImageView>(2131362194));

        private DashboardLineChart wellbeingChartView;
        public DashboardLineChart WellbeingChartView => wellbeingChartView ?? (wellbeingChartView = FindViewById<DashboardLineChart>(2131362025));
        #endregion

        /// <summary>
        /// Resolved through ViewModelLocator on every access instead of being stored in a field.
        /// </summary>
        public HomeViewModel ViewModel => ViewModelLocator.Get<HomeViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HomeView);

            // Called before SalutationMessage is read and before the bindings take their first
            // values.
            ViewModel.LoadData();

            SupportActionBar.Title = ViewModel.SalutationMessage;

            // Must run before OnCreateOptionsMenu, which adds to the bindings list created here.
            SetBindings();

            // The info icons open legend bottom sheets. The string passed to Show is the tag that
            // identifies the fragment in the support fragment manager.
            TrainingInfoImageView.SetCommand(CLICK_EVENT, new RelayCommand(() =>
            {
                new BottomSheetIntensityLegend().Show(this.SupportFragmentManager, "BottomSheetIntensityLegend");
            }));

            WellbeingInfoImageView.SetCommand(CLICK_EVENT, new RelayCommand(() =>
            {
                new BottomSheetWellbeingLegend().Show(this.SupportFragmentManager, "BottomSheetWellbeingLegend");
            }));

            SetupCharts();
        }

        protected override async void OnStart()
        {
            base.OnStart();

            // The chart entries are assigned only after the await completes, so every time the
            // activity starts both charts are reloaded and redrawn.
            await ViewModel.LoadDataAsync();

            TrainingChartView.Entries = ViewModel.IntensityStatistics;
            WellbeingChartView.Entries = ViewModel.WellbeingStatistics;
        }

        /// <summary>
        /// The menu items are null when OnCreateOptionsMenu never ran, e.g. when the activity is
        /// left at once; the bindings are detached either way.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            notificationMenuItem?.ActionView.Click -= NotificationActionView_Click;
            profileMenuItem?.ActionView.Click -= ProfileActionView_Click;

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        private void SetBindings()
        {
            // Both date labels are bound to the same StartDateString. The loading view is visible
            // only while IsLoading is true.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.StartDateString, () => TrainingDateTextView.Text),
                this.SetBinding(() => ViewModel.StartDateString, () => WellbeingDateTextView.Text)
            };
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The title is empty and a custom action view is set, so that view draws the item.
            // ShowAsAction.Always keeps the item in the bar instead of the overflow menu.
            notificationMenuItem = menu.Add(0, Resource.Id.menu_notification, 0, string.Empty);
            notificationMenuItem.SetActionView(Resource.Menu.menu_notification_actionbarview);
            notificationMenuItem.SetShowAsAction(ShowAsAction.Always);
            // A click on a custom action view is not routed to OnOptionsItemSelected on its own,
            // so this handler forwards it.
            notificationMenuItem.ActionView.Click += NotificationActionView_Click;

            NotificationBadge = notificationMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.menu_notification_iv_badge);

            // Added to the shared list so OnDestroy detaches it with the rest. The badge is shown
            // only while HasUserNotifications is true.
            bindings.Add(NotificationBadge.SetBinding(() => ViewModel.HasUserNotifications, () => NotificationBadge.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));

            profileMenuItem = menu.Add(0, Resource.Id.menu_profile, 1, string.Empty);
            profileMenuItem.SetActionView(Resource.Menu.menu_profile_actionbarview);
            profileMenuItem.SetShowAsAction(ShowAsAction.Always);
            profileMenuItem.ActionView.Click += ProfileActionView_Click;

            var photoBindableImageView = profileMenuItem.ActionView.FindViewById<BindableImageView>(Resource.Id.menu_profile_iv_image);
            // The photo is cropped to a circle and loaded from the URL once, when the menu is
            // built. No binding updates it afterwards.
            photoBindableImageView.Transformation = new CircleTransformation();
            photoBindableImageView.ImageUrl = ViewModel.UserPhoto;

            return base.OnCreateOptionsMenu(menu);
        }

        private void SetupCharts()
        {
            // The two colours are passed in order as a list. The wellbeing chart gets no
            // LineColors here.
            TrainingChartView.LineColors = new List<int> {
                ContextCompat.GetColor(this, Resource.Color.brand_orange),
                ContextCompat.GetColor(this, Resource.Color.brand_red)
            };

            // Tapping either whole card runs the view model's matching navigation command.
            TrainingLinearLayout.SetCommand(CLICK_EVENT, ViewModel.GoToTrainingViewCommand);
            WellbeingLinearLayout.SetCommand(CLICK_EVENT, ViewModel.GoToWellbeingViewCommand);
        }

        private void NotificationActionView_Click(object sender, EventArgs e)
        {
            OnOptionsItemSelected(notificationMenuItem);
        }

        private void ProfileActionView_Click(object sender, EventArgs e)
        {
            OnOptionsItemSelected(profileMenuItem);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Each ID gets its command from a view-model method and executes it with a null
            // parameter. The base call still runs for every item, and its result is returned.
            if (item.ItemId == Resource.Id.menu_notification)
            {
                ViewModel.GoToCommunicationCenterCommand().Execute(null);
            }

            if (item.ItemId == Resource.Id.menu_profile)
            {
                ViewModel.GoToProfileViewCommand().Execute(null);
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
