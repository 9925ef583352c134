/*
 * Shows a training unit's details on three tabs, each a fragment in a ViewPager2, backed by a
 * TrainingDetailViewModel from the view-model locator. OnCreate sets up the toolbar and bindings,
 * calls LoadData, awaits LoadDataAsync and only then builds the fragments, since the players and
 * contents fragments take the loaded TrainingUnit. The toolbar's back icon runs BackCommand, and a
 * menu action view opens the perception view. The event handlers and bindings attached here are
 * removed again in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.Adapters;
using TelvaLin.Coach.Droid.Fragments;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.Tabs;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrainingDetailActivity : BaseActivity, IDataContext<TrainingDetailViewModel>
    {
        /// <summary>
        /// Kept so OnDestroy can unsubscribe the click handler that OnCreateOptionsMenu attached to
        /// its action view.
        /// </summary>
        private IMenuItem effortPerceptionMenuItem;
        /// <summary>
        /// Holds the bindings from SetBindings so OnDestroy can detach them.
        /// </summary>
        private IList<Binding> bindings;
        private TabLayout detailsTabLayout;
        private ViewPager2 detailsViewPager;

        public TrainingDetailViewModel? ViewModel => BELDEREN.Common.Core.ViewModelLocator.Get<TrainingDetailViewModel>();
        /// <summary>
        /// The ??= caches the first lookup in the field, as does the pager property below.
        /// </summary>
        public TabLayout? DetailsTabLayout => detailsTabLayout ??= FindViewById<TabLayout>(Resource.Id.activity_training_detail_tab_layout);
        public ViewPager2? DetailsViewPager => detailsViewPager ??= FindViewById<ViewPager2>(Resource.Id.activity_training_detail_view_pager);

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_training_detail);

            SetupToolbar();
            SetBindings();

            // The synchronous LoadData runs before the awaited load; as OnCreate is async void,
            // Android regains control at the await and the fragments are added only after it
            // completes.
            ViewModel!.LoadData();

            await ViewModel!.LoadDataAsync();
            SetupFragments();
        }

        private void SetBindings()
        {
            bindings = new List<Binding>
            {
                // Toolbar title
                this.SetBinding(() => ViewModel!.TrainingUnit!.TeamName, () => SupportActionBar!.Title),
                // LoadingView visibility
                this.SetBinding(() => ViewModel!.IsLoading, () => LoadingView!.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void SetupToolbar()
        {
            AppBarLayout!.Visibility = ViewStates.Visible;
            Toolbar!.SetNavigationIcon(Resource.Drawable.back);
            // Paired with the unsubscribe in OnDestroy.
            Toolbar!.NavigationClick += Toolbar_NavigationClick;
        }

        private void SetupFragments()
        {
            // The list order sets the tab order, matching positions 0, 1 and 2 in OnConfigureTab;
            // both TrainingUnit arguments are read after LoadDataAsync.
            var fragmentList = new List<AndroidX.Fragment.App.Fragment>
            {
                new TDGeneralFragment(),
                new TDPlayersFragment(ViewModel!.TrainingUnit),
                new TDContentsFragment(ViewModel!.TrainingUnit),
            };

            // Swiping is off, so pages change only by tapping tabs.
            DetailsViewPager!.UserInputEnabled = false;
            var adapter = new CustomPagerAdapter(SupportFragmentManager, Lifecycle, fragmentList);
            DetailsViewPager!.Adapter = adapter;

            var mediator = new TabLayoutMediator(
                DetailsTabLayout!,
                DetailsViewPager!,
                new TabLayoutConfigurationStrategy(OnConfigureTab));
            mediator.Attach();
        }

        private void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.view_tab);
            var customTabView = tab.CustomView as Android.Widget.TextView;
            var text = string.Empty;

            // Only the outer tabs get the common_padding_double size, the first on its left and
            // the last on its right; the middle tab is given its own current padding, leaving it
            // unchanged.
            if (position == 0)
            {
                var parentView = customTabView!.Parent as TabLayout.TabView;
                parentView!.SetPadding(Resources!.GetDimensionPixelSize(Resource.Dimension.common_padding_double), parentView!.PaddingTop,
                                       parentView!.PaddingRight, parentView!.PaddingBottom);

                text = GetString(Resource.String.traindet_tabs_general);
            }
            else if (position == 1)
            {
                var parentView = customTabView!.Parent as TabLayout.TabView;
                parentView!.SetPadding(parentView!.PaddingLeft, parentView!.PaddingTop,
                                       parentView!.PaddingRight, parentView!.PaddingBottom);

                text = GetString(Resource.String.traindet_tabs_players);
            }
            else if (position == 2)
            {
                var parentView = customTabView!.Parent as TabLayout.TabView;
                parentView!.SetPadding(parentView!.PaddingLeft, parentView!.PaddingTop,
                                       Resources!.GetDimensionPixelSize(Resource.Dimension.common_padding_double), parentView!.PaddingBottom);

                text = GetString(Resource.String.traindet_tabs_content);
            }

            // A position outside 0 to 2 would leave the text empty.
            customTabView!.Text = text;
        }

        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e)
        {
            ViewModel!.BackCommand.Execute(null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removing the handlers means the menu view and toolbar events no longer hold
            // references to this destroyed activity.
            effortPerceptionMenuItem!.ActionView!.Click -= GoToEffortPerceptionView;
            Toolbar!.NavigationClick -= Toolbar_NavigationClick;
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        #region Overrides
        public override bool OnCreateOptionsMenu(IMenu? menu)
        {
            // Group 0, order 0 and an empty title; the item shows only its custom action view,
            // which ShowAsAction.Always keeps in the toolbar.
            effortPerceptionMenuItem = menu.Add(0, Resource.Id.option_menu_effort_perception, 0, string.Empty);
            effortPerceptionMenuItem.SetActionView(Resource.Layout.view_menu_perception);
            effortPerceptionMenuItem.SetShowAsAction(ShowAsAction.Always);
            // The click is wired to the action view, whose handler opens the perception view
            // through the view model.
            effortPerceptionMenuItem.ActionView!.Click += GoToEffortPerceptionView;

            return base.OnCreateOptionsMenu(menu);
        }
        #endregion

        private void GoToEffortPerceptionView(object? sender, EventArgs e)
        {
            ViewModel!.GoToPerceptionView();
        }
    }
}
