/*
 * Shows one rehabilitation plan as tabbed pages, one info page followed by one page per exercise.
 * The plan is loaded synchronously in OnCreate before the pager adapter is built, because the page
 * count and the tab labels both come from it. Swiping is turned off, so pages change only through
 * the tabs, which a mediator keeps linked to the pager. The first and last tabs get extra outer
 * padding, and the toolbar's up button runs the view model's back command.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Utils;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RehabilitationPlanDetailActivity : BaseActivity, IDataContext<RehabilitationPlanDetailViewModel>
    {
        public RehabilitationPlanDetailViewModel ViewModel => ViewModelLocator.Get<RehabilitationPlanDetailViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_rehabilitation_plan_detail);
            // The theme is fullscreen, so the app bar is made visible here before the action bar
            // is set up.
            AppBarLayout.Visibility = ViewStates.Visible;

            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            // This must run before SetAdapter and the title, which both read RehabilitationPlan.
            ViewModel.LoadData();
            SetAdapter();
            SupportActionBar.Title = ViewModel.RehabilitationPlan.Injury;
        }

        void SetAdapter()
        {
            // The extra page is the info page at position 0, so a plan with 3 exercises gives 4
            // pages.
            var count = ViewModel.RehabilitationPlan.Exercises.Count + 1;
            ViewPager.Adapter = new RecyclerViewPagerAdapter(count, OnCreateViewHolder, OnBindViewHolder);
            // With swiping off, the tabs are the only way to move between pages.
            ViewPager.UserInputEnabled = false;
            ViewPager.Orientation = ViewPager2.OrientationHorizontal;
            var mediator = new TabLayoutMediator(TabLayout, ViewPager, new TabLayoutConfigurationStrategy(OnConfigureTab));
            mediator.Attach();
        }

        void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            tab.SetCustomView(Resource.Layout.tab);
            var tabTextView = tab.CustomView as TextView;
            // Exercise labels are numbered from 1 by their tab position, so position 2 shows the
            // second exercise, which is Exercises[1].
            tabTextView.Text = position == 0 ? GetString(Resource.String.common_rehabilitation_info) : string.Format(GetString(Resource.String.common_rehabilitation_exercise), position);
            // Padding is added on the left of the first tab and on the right of the last one. With
            // no exercises, only the first tab exists and it gets just the left padding.
            if (position == 0)
            {
                var tabView = (tabTextView.Parent as TabLayout.TabView);
                tabView.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.small2_margin), tabView.PaddingTop, tabView.PaddingRight, tabView.PaddingBottom);
            }
            else if (position == ViewModel.RehabilitationPlan.Exercises.Count)
            {
                var tabView = (tabTextView.Parent as TabLayout.TabView);
                tabView.SetPadding(tabView.PaddingLeft, tabView.PaddingTop, Resources.GetDimensionPixelSize(Resource.Dimension.small2_margin), tabView.PaddingBottom);
            }
        }

        /// <summary>
        /// Page 0 is bound to the whole plan, and page p to exercise p-1. The as-casts give null if
        /// the holder made for a page is not the matching kind.
        /// </summary>
        void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            if (position == 0)
            {
                (viewHolder as RehabilitationPlanDetailInfoViewHolder).Update(ViewModel.RehabilitationPlan);
            }
            else
            {
                var exercise = ViewModel.RehabilitationPlan.Exercises[position - 1];
                (viewHolder as RehabilitationPlanDetailExerciseViewHolder).Update(exercise, ViewModel.ExerciseAction);
            }
        }

        RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int type)
        {
            var inflater = LayoutInflater.From(parent.Context);
            // Type 0 gets the info holder and every other type gets an exercise holder, so the
            // adapter must report type 0 only for the info page.
            if (type == 0)
            {
                return new RehabilitationPlanDetailInfoViewHolder(inflater.Inflate(Resource.Layout.item_rehabilitation_plan_info, parent, false));
            }
            return new RehabilitationPlanDetailExerciseViewHolder(inflater.Inflate(Resource.Layout.item_rehabilitation_plan_exercise, parent, false));
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only the up button does anything, but true is returned for every item, so no item
            // reaches the base handler.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }
            return true;
        }

        /// <summary>
        /// The pager and tab layout are looked up once and then cached, so they must not be read
        /// before SetContentView.
        /// </summary>
        public ViewPager2 ViewPager => viewPager ??= FindViewById<ViewPager2>(Resource.Id.viewPager);
        private ViewPager2 viewPager;
        public TabLayout TabLayout => tabLayout ??= FindViewById<TabLayout>(Resource.Id.tabLayout);
        private TabLayout tabLayout;
    }
}
