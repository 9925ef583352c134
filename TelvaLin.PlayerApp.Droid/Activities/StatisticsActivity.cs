/*
 * Shows a player's statistics on two tab pages, games at position 0 and practice at position 1,
 * hosted in a ViewPager2. OnCreate sets the layout and title and installs the pager adapter, and a
 * TabLayoutMediator links the pager to the tab row. The view model reloads its data every time the
 * activity resumes. When a page is bound, each of its inner grids gets a grid layout manager,
 * spacing and an adapter that follows one of the view model's collections. Those adapters create
 * stats cards with OnCardCreate and fill them with OnCardBind. The up button runs the view model's
 * BackCommand.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.Utils;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using Google.Android.Material.Tabs;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using TabLayoutConfigurationStrategy = BELDEREN.Common.Droid.Utils.TabLayoutConfigurationStrategy;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class StatisticsActivity : MenuActivity, IDataContext<StatisticsViewModel>
    {
        public StatisticsViewModel ViewModel => ViewModelLocator.Get<StatisticsViewModel>();

        public ViewPager2 ViewPager => viewPager ?? (viewPager = FindViewById<ViewPager2>(Resource.Id.view_pager));
	    private ViewPager2 viewPager;

        public TabLayout TabLayout => tabLayout ?? (tabLayout = FindViewById<TabLayout>(Resource.Id.statsTabLayout));
	    private TabLayout tabLayout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.sports_science_data_screen);

            // The app bar is made visible explicitly so the title set on the next line can be
            // seen.
            AppBarLayout.Visibility = ViewStates.Visible;
            
            SupportActionBar.Title = GetString(Resource.String.activity_player_data);

            SetAdapter();
        }
        
        /// <summary>
        /// Reloads on every resume, including a return from another screen, and not only on first
        /// creation; base.OnResume runs before the load starts.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            await ViewModel.LoadDataAsync();
        }
        
        void SetAdapter()
        {
            // The pager gets a fixed count of two pages, games and practice, matching the two
            // branches in OnCreateViewHolder and OnBindViewHolder.
            ViewPager.Adapter = new RecyclerViewPagerAdapter(2, OnCreateViewHolder, OnBindViewHolder);
            // Swiping is turned off, so the page changes only when a tab is selected through the
            // mediator.
            ViewPager.UserInputEnabled = false;

            ViewPager.Orientation = ViewPager2.OrientationHorizontal;
			
            TabLayoutMediator tabLayoutMediator = new TabLayoutMediator(TabLayout, ViewPager, new TabLayoutConfigurationStrategy(OnConfigureTab));
            // Attach creates a tab for each pager page and calls OnConfigureTab with that tab's
            // position.
            tabLayoutMediator.Attach();
        }
        
		void OnConfigureTab(TabLayout.Tab tab, int position)
		{
			tab.SetCustomView(Resource.Layout.layout_tab_selector_games_practices);
			
			var tabLabel = tab.CustomView as TextView;
			// Page 1 (practice) takes the training label; page 0 (games) the game label, whose
			// format argument is the position, always 0 here.
			tabLabel.Text = position == 1 ? GetString(Resource.String.becoming_player_training_tab_label) : string.Format(GetString(Resource.String.game_tab_label), position);

			// Only the outer edge of each tab gets extra padding: the left edge of the first tab
			// and the right edge of the second, so the pair is inset from the screen sides.
			if (position == 0)
			{
				// The custom label view sits directly inside the tab's TabView, so its parent is
				// the view that takes the padding.
				var tabView = tabLabel.Parent as TabLayout.TabView;
				tabView.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.spacingRegular), tabView.PaddingTop, tabView.PaddingRight, tabView.PaddingBottom);
			}
			else if (position == 1)
			{
				var tabView = tabLabel.Parent as TabLayout.TabView;
				tabView.SetPadding(tabView.PaddingLeft, tabView.PaddingTop, Resources.GetDimensionPixelSize(Resource.Dimension.spacingRegular), tabView.PaddingBottom);
			}

		}
		
		void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // Page 0 fills the game holder's three grids, for ball, action and foul statistics. A
            // holder of the other kind fails the pattern match and is left unbound.
            if (position == 0)
            {
				if (viewHolder is StatisticsGameViewHolder gameVH) 
				{
					// The column count comes from an integer resource, so it can change with the
					// device configuration without changing this code.
					var spanCount = Resources.GetInteger(Resource.Integer.sports_science_cards_span_count);
					gameVH.BallStatsList.SetLayoutManager(new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false));
					gameVH.BallStatsList.SetAdapter(ViewModel.GamesBallList.GetRecyclerAdapter(OnCardBind, OnCardCreate));
					gameVH.BallStatsList.AddItemDecoration(new RecyclerViewGridSpacingDecorator(Resources.GetDimensionPixelSize(Resource.Dimension.spacingSmall), spanCount));
					
					gameVH.ActionStatsList.SetLayoutManager(new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false));
					gameVH.ActionStatsList.SetAdapter(ViewModel.GamesActionList.GetRecyclerAdapter(OnCardBind, OnCardCreate));
					gameVH.ActionStatsList.AddItemDecoration(new RecyclerViewGridSpacingDecorator(Resources.GetDimensionPixelSize(Resource.Dimension.spacingSmall), spanCount));
		
					gameVH.FoulsStatsList.SetLayoutManager(new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false));
					gameVH.FoulsStatsList.SetAdapter(ViewModel.GamesFaultList.GetRecyclerAdapter(OnCardBind, OnCardCreate));
					gameVH.FoulsStatsList.AddItemDecoration(new RecyclerViewGridSpacingDecorator(Resources.GetDimensionPixelSize(Resource.Dimension.spacingSmall), spanCount));
				}
            }
            else
            {
				// Any position other than 0 is treated as the practice page, which has one grid
				// plus a radar chart.
				if (viewHolder is StatisticsPracticeViewHolder statisticsViewHolder)
				{
					var spanCount = Resources.GetInteger(Resource.Integer.sports_science_cards_span_count);
					statisticsViewHolder.GlobalStatsList.SetLayoutManager(new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false));
					statisticsViewHolder.GlobalStatsList.SetAdapter(ViewModel.TrainingItemsList.GetRecyclerAdapter(OnCardBind, OnCardCreate));
					statisticsViewHolder.GlobalStatsList.AddItemDecoration(new RecyclerViewGridSpacingDecorator(Resources.GetDimensionPixelSize(Resource.Dimension.spacingSmall), spanCount));
					// The chart gets the view model's radar list directly rather than through an
					// adapter.
					statisticsViewHolder.Chart.ChartItemsList = ViewModel.TrainingRadarChartList;
				}
			}
        }
        
        StatsCardViewHolder OnCardCreate(ViewGroup parent, int type)
        {
            return new StatsCardViewHolder(LayoutInflater.Inflate(Resource.Layout.statistics_card, parent, false));
        }

        void OnCardBind(StatsCardViewHolder cardViewHolder, SportScienceItem item, int position)
        {
            cardViewHolder.TitleLabel.Text = item.Title;
            cardViewHolder.ValueLabel.Text = item.Value;
            cardViewHolder.UnitLabel.Text = item.Unit;
            // Gone rather than Invisible, so a card whose unit is null, empty or whitespace takes
            // no space for the unit label.
            cardViewHolder.UnitLabel.Visibility = string.IsNullOrWhiteSpace(item.Unit) ? ViewStates.Gone : ViewStates.Visible;
        }
        
        AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int type)
        {
            var inflater = LayoutInflater.From(parent.Context);
            // View type 0 gives the games page layout; every other type gives the practice layout.
            if (type == 0)
            {
                return new StatisticsGameViewHolder(inflater.Inflate(Resource.Layout.pageview_statistics, parent, false));
            }
            else
            {
                return new StatisticsPracticeViewHolder(inflater.Inflate(Resource.Layout.pageview_statistics_practice, parent, false));
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the action bar's up button; navigation goes through the view model's
            // BackCommand rather than finishing the activity here.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }
            // Returns true for every item, so no menu selection reaches the base class's handling.
            return true;
        }
    }
}
