/*
 * Shows one training unit in a full-screen page with a back toolbar and two tabs, general info and
 * contents, hosted in a ViewPager2. OnCreate sets up the toolbar and bindings, runs the view
 * model's synchronous LoadData and then awaits LoadInfoAsync before creating the fragments,
 * because the contents fragment is constructed with ViewModel.TrainingUnit. The tab strip is
 * linked to the pager by a TabLayoutMediator that calls OnConfigureTab for each page. OnDestroy
 * removes the toolbar handler and detaches the bindings.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using TelvaLin.PlayerApp.Droid.Adapters;
using TelvaLin.PlayerApp.Droid.Fragments;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.Tabs;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using System.Collections.Generic;
using System.Linq.Expressions;
using TextView = Android.Widget.TextView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrainingDetailActivity : BaseActivity, IDataContext<TrainingDetailViewModel>
    {
        public TrainingDetailViewModel ViewModel => ViewModelLocator.Get<TrainingDetailViewModel>();

        private IList<Binding> bindings;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TrainingDetailActivity);

            SetupToolbar();
            SetBindings();

            ViewModel.LoadData();
            await ViewModel.LoadInfoAsync();

            SetupFragments();
        }

        private void SetBindings()
        {
            bindings = new List<Binding>();

            // Property bindings
            bindings.Add(this.SetBinding(() => ViewModel.TrainingUnit.TeamName, () => SupportActionBar.Title, BindingMode.OneWay));

            // Reactive bindings
            bindings.Add(this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));
        }

        private void SetupToolbar()
        {
            base.AppBarLayout.Visibility = ViewStates.Visible;
            Toolbar.SetNavigationIcon(Resource.Drawable.ic_toolbar_back);
            Toolbar.NavigationClick += Toolbar_NavigationClick;
        }

        private void SetupFragments()
        {
            // Page order sets tab order: position 0 is the general fragment and position 1 the
            // contents fragment, which OnConfigureTab relies on for titles.
            var fragments = new List<Fragment>()
            {
                new TDGeneralFragment(),
                new TDContentsFragment(ViewModel.TrainingUnit)
            };

            // Swiping is turned off, so pages change only by selecting a tab.
            DetailsViewPager.UserInputEnabled = false;

            var adapter = new CustomPagerAdapter(SupportFragmentManager, Lifecycle, fragments);
            DetailsViewPager.Adapter = adapter;

            var layoutMediator = new TabLayoutMediator(DetailsTabLayout,
                DetailsViewPager,
                new TabLayoutConfigurationStrategy(OnConfigureTab));

            // Attaching fills the TabLayout from the adapter's pages and runs OnConfigureTab once
            // per position.
            layoutMediator.Attach();
        }

        private void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.TabItem);

            // Relies on the TabItem layout's root being a TextView; the cast yields null
            // otherwise.
            var tabText = tab.CustomView as TextView;

            // Any position other than 0 or 1 keeps this empty title and unchanged padding.
            var title = string.Empty;

            if (position == 0)
            {
                var tabView = tabText.Parent as TabLayout.TabView;
                // The first tab gets the dimension as left padding and the second tab gets it as
                // right padding, so the same inset appears at both outer edges of the two-tab
                // strip.
                tabView.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.training_first_tab_startMargin),
                    tabView.PaddingTop,
                    tabView.PaddingRight,
                    tabView.PaddingBottom);

                title = GetString(Resource.String.trainingActivity_tab1_title);
            }
            else if (position == 1)
            {
                var tabView = tabText.Parent as TabLayout.TabView;
                tabView.SetPadding(tabView.PaddingLeft,
                    tabView.PaddingTop,
                    Resources.GetDimensionPixelSize(Resource.Dimension.training_first_tab_startMargin),
                    tabView.PaddingBottom);

                title = GetString(Resource.String.trainingActivity_tab2_title);
            }

            tabText.Text = title;
        }

        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
        {
            // The back arrow runs the view model's back command rather than finishing the activity
            // here.
            ViewModel.BackCommand.Execute(null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribes the handler added in SetupToolbar so the toolbar no longer calls into
            // this activity.
            Toolbar.NavigationClick -= Toolbar_NavigationClick;

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        private TabLayout detailsTabLayout;
        /// <summary>
        /// Cached after the first successful lookup, like the pager below.
        /// </summary>
        public TabLayout DetailsTabLayout => detailsTabLayout ?? (detailsTabLayout = FindViewById<TabLayout>(Resource.Id.trainingDetailActivity_page_tabLayout));

        private ViewPager2 detailsViewPager;
        public ViewPager2 DetailsViewPager => detailsViewPager ?? (detailsViewPager = FindViewById<ViewPager2>(Resource.Id.trainingDetailActivity_page_viewPager));
    }
}
