/*
 * Shows a physical report's details on two tabs of a ViewPager2, backed by a
 * PhysicalDetailViewModel from the view-model locator. OnCreate binds the loading view to
 * IsLoading, awaits LoadDataAsync and only then builds the pager adapter, so the tab pages are
 * created after the data has loaded. Bindings are kept in a list and detached in OnDestroy, and
 * the toolbar's home button runs the view model's BackCommand.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.Tabs;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhysicalDetailActivity: BaseActivity, IDataContext<PhysicalDetailViewModel>
    {
        /// <summary>
        /// Page count handed to the adapter; the view holder and tab callbacks treat position 0 as
        /// the info page and every other position as the report page.
        /// </summary>
        readonly int numberOfTabs = 2;

        /// <summary>
        /// Kept so OnDestroy can detach each binding created in SetBindings.
        /// </summary>
        IList<Binding> bindings;
        TabLayout tabLayout;
        ViewPager2 viewPager;

        public PhysicalDetailViewModel? ViewModel => BELDEREN.Common.Core.ViewModelLocator.Get<PhysicalDetailViewModel>();
        /// <summary>
        /// The ??= caches the first FindViewById result in the field, so later reads skip the
        /// lookup.
        /// </summary>
        public TabLayout? TabLayout => tabLayout ??= FindViewById<TabLayout>(Resource.Id.activity_pdetail_tablayout);
        public ViewPager2? ViewPager => viewPager ??= FindViewById<ViewPager2>(Resource.Id.activity_pdetail_viewpager);

        /// <summary>
        /// Being async void, OnCreate returns to Android at the await, and the adapter is attached
        /// only after loading finishes.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_physical_detail);
            AppBarLayout!.Visibility = ViewStates.Visible;
            SupportActionBar!.SetDisplayShowHomeEnabled(true);
            SupportActionBar!.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar!.SetHomeButtonEnabled(true);

            // Bindings go in before the load so the loading view already follows IsLoading while
            // LoadDataAsync runs.
            SetBindings();
            await ViewModel!.LoadDataAsync();
            SetAdapter();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The localized title is a format string filled with ReportDate; since OnCreate
            // returns at its await, this can run before the load finishes.
            SupportActionBar!.Title = string.Format(GetString(Resource.String.pdetail_toolbar_title), ViewModel!.ReportDate);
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
            bindings = new List<Binding>
            {
                // LoadingView visibility
                this.SetBinding(() => ViewModel!.IsLoading, () => LoadingView!.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void SetAdapter()
        {
            ViewPager!.Adapter = new RecyclerViewPagerAdapter(numberOfTabs, OnCreateViewHolder, OnBindViewHolder);
            // Swiping is turned off, so pages change only through the tabs.
            ViewPager!.UserInputEnabled = false;
            ViewPager!.Orientation = ViewPager2.OrientationHorizontal;

            var mediator = new TabLayoutMediator(
                                    TabLayout!,
                                    ViewPager!,
                                    new TabLayoutConfigurationStrategy(OnConfigureTab));
            // Attach applies OnConfigureTab to one tab per adapter page, so the tab count follows
            // numberOfTabs.
            mediator.Attach();
        }

        void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.view_tab);
            var customTabView = tab.CustomView as TextView;
            // Position 0 gets the header text; other positions fill the item format with their own
            // position, so the second tab is formatted with 1.
            customTabView!.Text = position == 0 ? GetString(Resource.String.pdetail_tab_header_text)
                                                : string.Format(GetString(Resource.String.pdetail_tab_item_text), position);

            // The first tab gets extra left padding and the rest extra right padding, which with
            // two tabs widens the outer edges of the strip.
            if (position == 0)
            {
                var parentView = customTabView!.Parent as TabLayout.TabView;
                parentView!.SetPadding(Resources!.GetDimensionPixelSize(Resource.Dimension.common_padding_double), parentView!.PaddingTop,
                                       parentView!.PaddingRight, parentView!.PaddingBottom);
            }
            else
            {
                var parentView = customTabView!.Parent as TabLayout.TabView;
                parentView!.SetPadding(parentView!.PaddingLeft, parentView!.PaddingTop,
                                       Resources!.GetDimensionPixelSize(Resource.Dimension.common_padding_double), parentView!.PaddingBottom);
            }
        }

        RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int position)
        {
            var layoutInflater = LayoutInflater.From(parent.Context);

            if (position == 0)
            {
                return new PhysicalReportDetailsInfoViewHolder(layoutInflater.Inflate(Resource.Layout.item_physical_report_details_info, parent, false));
            }
            else
            {
                return new PhysicalReportDetailsReportViewHolder(layoutInflater.Inflate(Resource.Layout.item_physical_report_details_report, parent, false));
            }
        }

        void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // The info page is refreshed from InternalReport; anything else is taken to be a
            // report holder, which receives the view model and a callback that reruns
            // UpdateDataAsync.
            if (viewHolder is PhysicalReportDetailsInfoViewHolder tabInfoViewHolder)
            {
                tabInfoViewHolder.Update(ViewModel!.InternalReport);
            }
            else
            {
                (viewHolder as PhysicalReportDetailsReportViewHolder).UpdateBindings(ViewModel!, async () =>
                {
                    await ViewModel!.UpdateDataAsync();
                });
            }
        }
        #region Overrides
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    ViewModel!.BackCommand.Execute(null);
                    break;
            }

            // Returns true for every item, marking it handled even when it is not the home button.
            return true;
        }
        #endregion
    }
}
