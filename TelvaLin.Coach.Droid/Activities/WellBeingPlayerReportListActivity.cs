/*
 * Lists the daily well-being records of the players of the selected team, with the team's name in
 * the toolbar title. OnCreate builds the recycler view over the view model's
 * WellBeingPlayersReport collection and binds the loading flag to the loading view. It then loads
 * data synchronously before awaiting the asynchronous load. Each row gets a photo address resolved
 * from the record's photo token through the data service. A legend menu item opens a bottom sheet,
 * and OnDestroy removes the event handlers and detaches the bindings.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Droid.ViewHolders;
using TelvaLin.Coach.Droid.Widgets;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using AndroidX.Fragment.App;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;
using String = Java.Lang.String;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class WellBeingPlayerReportListActivity : BaseActivity, IDataContext<WellBeingPlayerReportListViewModel>
    {
        
        #region Components

        private RecyclerView playersWellBeingRecyclerView;

        #endregion

        #region Variables

        /// <summary>
        /// Created once in CreateLayout and reused for every legend tap, so its IsAdded state tells
        /// whether it is already showing.
        /// </summary>
        private BottomSheetWellBeingFeedbackLegend bottomSheetWellBeingFeedbackLegend;
        private IList<Binding> bindings;
        private IMenuItem legendInfoMenuItem;

        #endregion

        public WellBeingPlayerReportListViewModel ViewModel => ViewModelLocator.Get<WellBeingPlayerReportListViewModel>();

        /// <summary>
        /// Declared async void to await LoadDataAsync inside a lifecycle override; OnCreate returns
        /// to Android at the await, and by then the layout and bindings are already in place.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(TelvaLin.Coach.Droid.Resource.Layout.activity_player_well_being_list);
            
            AppBarLayout.Visibility = ViewStates.Visible;
            Toolbar.SetNavigationIcon(TelvaLin.Coach.Droid.Resource.Drawable.ic_back_arrow);
            Toolbar.NavigationClick += Toolbar_NavigationClick;
            
            CreateLayout();

            // The binding shows the loading view only while IsLoading is true; it is kept in the
            // list so OnDestroy can detach it.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
            
            ViewModel.LoadData();

            // When no team is selected, the null-conditional yields null and string.Format fills
            // that placeholder with an empty string.
            SupportActionBar.Title = string.Format(Resources.GetString(TelvaLin.Coach.Droid.Resource.String.well_being_player_report_title), ViewModel.TeamSelected?.Value);
            await ViewModel.LoadDataAsync();
        }

        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e) => ViewModel.BackCommand.Execute(null);

        private void CreateLayout()
        {
            bottomSheetWellBeingFeedbackLegend = new BottomSheetWellBeingFeedbackLegend();
            
            PlayersWellBeingRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
            // Rows are created by CreatePlayerWellBeingReportViewHolder and filled by
            // BindPlayerWellBeingReport for each record in the view model's
            // WellBeingPlayersReport.
            PlayersWellBeingRecyclerView.SetAdapter(ViewModel.WellBeingPlayersReport.GetRecyclerAdapter<PlayerWelBeingDailyRecord,WellBeingPlayerReportViewHolder>(
                BindPlayerWellBeingReport, CreatePlayerWellBeingReportViewHolder));
        }

        private WellBeingPlayerReportViewHolder CreatePlayerWellBeingReportViewHolder(ViewGroup viewGroup, int viewType) =>
            new WellBeingPlayerReportViewHolder(LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.row_well_being_player_report, viewGroup, false));

        private void BindPlayerWellBeingReport(WellBeingPlayerReportViewHolder view, PlayerWelBeingDailyRecord element, int position)
        {
            // Starts empty, so a record with no photo or with a blank token passes an empty
            // address to the holder; a null result from GetFileFromToken is also turned into an
            // empty string below.
            var photoUrl = string.Empty;

            if (element.Photo != null && !string.IsNullOrWhiteSpace(element.Photo.Token))
            {
               photoUrl = SimpleIoc.Default.GetInstance<IDataService>().GetFileFromToken(element.Photo.Token);
            }
            
            view.SetHolder(this, element,  photoUrl ?? string.Empty);
        }
        
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The item has an empty title and shows a custom action view, so the click handler is
            // attached to that view.
            legendInfoMenuItem = menu.Add(0,TelvaLin.Coach.Droid.Resource.Id.action_legend_info, 0, string.Empty);
            legendInfoMenuItem.SetActionView(TelvaLin.Coach.Droid.Resource.Layout.toolbar_actionview_legend_info);
            legendInfoMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
            legendInfoMenuItem.ActionView.Click += OnLegendInfoClick;

            return base.OnCreateOptionsMenu(menu);
        }
        
        private void OnLegendInfoClick(object sender, System.EventArgs e)
        {
            // Added at once, and only when it is not added yet: a second tap while the sheet shows
            // would add the same fragment twice, which throws.
            if (!bottomSheetWellBeingFeedbackLegend.IsAdded)
                bottomSheetWellBeingFeedbackLegend.ShowNow(SupportFragmentManager, "BottomSheetWellBeingFeedbackLegend");
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Toolbar.NavigationClick -= Toolbar_NavigationClick;
            // The options menu may never have been created, e.g. when the activity is left at once.
            legendInfoMenuItem?.ActionView.Click -= OnLegendInfoClick;
            
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            
            bindings.Clear();
        }
        
        #region Components
        
        public RecyclerView PlayersWellBeingRecyclerView => playersWellBeingRecyclerView ?? (playersWellBeingRecyclerView = FindViewById<RecyclerView>(Resource.Id.playersWellBeingRecyclerView));

        #endregion
    }
}
