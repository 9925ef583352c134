/*
 * Shows a portrait screen listing teams' daily well-being records under a calendar. The calendar
 * marks the dates that have records, and a horizontal strip shows the filters currently applied.
 * OnCreate builds two recycler adapters over view-model collections and binds view visibility and
 * the calendar's selected and focused dates to the view model. It then sets up the calendar and
 * only afterwards starts loading data. OnCreateOptionsMenu adds a filter toolbar item that opens a
 * bottom sheet, and the teams chosen there replace the view model's filters. Every binding goes
 * into one shared list, which OnDestroy detaches along with the toolbar click handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WellBeingActivity: MenuActivity, IDataContext<WellBeingViewModel>
    {
        /// <summary>
        /// Holds every binding made in OnCreate and OnCreateOptionsMenu so OnDestroy can detach
        /// them; the list is created in OnCreate, so the menu callback relies on OnCreate having
        /// run first.
        /// </summary>
        IList<Binding> bindings;
        /// <summary>
        /// Assigned only in OnCreateOptionsMenu; OnOptionsItemSelected and OnDestroy dereference it
        /// and so assume the menu has been created.
        /// </summary>
        IMenuItem filterMenuItem;

        /// <summary>
        /// Resolved through the locator on each access rather than cached in a field.
        /// </summary>
        public WellBeingViewModel ViewModel => ViewModelLocator.Get<WellBeingViewModel>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_well_beings);

            WellBeingTeamsList.SetLayoutManager(new LinearLayoutManager(this));
            // Rows come from the filtered list: CreateWellBeingTeamViewHolder inflates each cell
            // and OnBindWellBeingTeam fills it with the record at that position.
            WellBeingTeamsList.SetAdapter(ViewModel.FilteredWellBeingList.GetRecyclerAdapter(
                            (holder, item, pos) => OnBindWellBeingTeam(holder as WellBeingTeamViewHolder, item, pos),
                            (parent, type) => CreateWellBeingTeamViewHolder(parent, type)
                ));
            
            ActiveFiltersRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
            ActiveFiltersRecyclerView.SetAdapter(ViewModel.SelectedFilters.GetRecyclerAdapter(
                            (holder, item, pos) => BindFilterViewHolder(holder, item, pos),
                            (parent, type) => CreateFilterViewHolder(parent, type)
                ));

            var underlineText = new SpannableString(GetString(Resource.String.clean_filters));
            // The span runs from 0 to the full length, so the whole clear-filters text is
            // underlined.
            underlineText.SetSpan(new UnderlineSpan(), 0, underlineText.Length(), 0);
            ClearFiltersLabel.TextFormatted = underlineText;
            bindings = new List<Binding>();
            bindings.Add(this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));
            // Whenever the record collection is replaced, its keys are pushed to the calendar as
            // events; the null-conditional passes null while no records exist.
            bindings.Add(this.SetBinding(() => ViewModel.AllWellBeingsTeamRecords).WhenSourceChanges(() =>
            {
                Calendar.UpdateEvents(ViewModel.AllWellBeingsTeamRecords?.Keys.ToList());
            }));

            bindings.Add(this.SetBinding(() => ViewModel.HasFiltersEnabled, () => ActiveFiltersRecyclerView.Visibility, BindingMode.OneWay).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));

            // Two-way, so a date picked on the calendar is written back to the view model, and a
            // date set by the view model moves the calendar.
            bindings.Add(this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay));

            bindings.Add(this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay));

            // The placeholder container appears only when the filtered list is empty; the two
            // labels inside it pick the message, depending on whether any filter is selected.
            bindings.Add(this.SetBinding(() => ViewModel.FilteredWellBeingList.Count, () => PlaceHoldersContainer.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero));

            bindings.Add(this.SetBinding(() => ViewModel.SelectedFilters.Count, () => NoContentLabel.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero));

            bindings.Add(this.SetBinding(() => ViewModel.SelectedFilters.Count, () => NoFilteredContentLabel.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero));
            bindings.Add(this.SetBinding(() => ViewModel.SelectedFilters.Count, () => ClearFiltersLabel.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero));
            ClearFiltersLabel.SetCommand(CLICK_EVENT, ViewModel.ClearFilterCommand);

            // The year choices are the previous, current and next year taken from the UTC clock,
            // and month names come from the default locale. Records are usually still absent here,
            // so later events arrive through the binding on AllWellBeingsTeamRecords.
            Calendar.SetUp(
              new List<string> { (DateTime.UtcNow.Year - 1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString() }, 
              new Java.Text.DateFormatSymbols().GetMonths().ToList(),
              ViewModel.AllWellBeingsTeamRecords?.Keys.ToList());
            SupportActionBar.SetTitle(Resource.String.wellbeing_list_title_chart);

            // Loading starts last so that IsLoading and record updates reach views that are
            // already bound.
            ViewModel.LoadData();
        }

        private CachingViewHolder CreateFilterViewHolder(ViewGroup parent, int viewType)
        {
            return new FilterViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_list_item_filter, parent, false));
        }

        /// <summary>
        /// The removal callback captures this row's filter string, so tapping it removes exactly
        /// that filter.
        /// </summary>
        private void BindFilterViewHolder(CachingViewHolder holder, string filter, int position)
        {
            (holder as FilterViewHolder).SetHolder(filter, (e, v) => ViewModel.RemoveFilter(filter));
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The item has an empty title because a custom action view is shown in its place.
            filterMenuItem = menu.Add(0, Resource.Id.position_filter, 0, string.Empty);
            filterMenuItem.SetActionView(Resource.Layout.cell_toolbar_filter);
            filterMenuItem.SetShowAsAction(ShowAsAction.Always);
            // Clicks on a custom action view do not reach OnOptionsItemSelected by themselves, so
            // they are forwarded through OnFilterClick.
            filterMenuItem.ActionView.Click += OnFilterClick;
            FilterBadge = filterMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.badge);
            // This binding joins the same list as the OnCreate bindings, so OnDestroy detaches it
            // too.
            bindings.Add(this.SetBinding(() => ViewModel.HasFiltersEnabled, () => FilterBadge.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));
            return base.OnCreateOptionsMenu(menu);
        }

        private void OnFilterClick(object sender, EventArgs e)
        {
            OnOptionsItemSelected(filterMenuItem);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == filterMenuItem.ItemId)
            {
                // Started without awaiting, so this method returns while the bottom sheet is still
                // open.
                ShowFilterAsync();
            }
            else if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }

            // Returns true for every item, handled or not.
            return true;
        }

        async Task ShowFilterAsync()
        {
            var bottomSheetListFilter = new BottomSheetListFilter<IFilterItem<TeamFilterItem>, TeamFilterItem>(
            ViewModel.Filters,
            filterItemsLayout: Resource.Layout.bottom_sheet_filter_items,
            viewId: Resource.Id.item_text,
            Resource.Layout.cell_list_item_filter_general,
            OnBindFilterViewHolder
            );
            bottomSheetListFilter.Title = this.GetString(Resource.String.filter_list_positions_title);

            // Once the sheet closes, only the items still marked selected are kept.
            var teams = (await bottomSheetListFilter.PresentAsync(this)).Where(it => it.IsSelected).ToList();

            IList<IFilterItem<string>> filter = new List<IFilterItem<string>>();

            foreach (var team in teams)
            {
                // Each selected team becomes a string filter holding its Value and marked
                // selected; for example, choosing two teams yields two filter items.
                filter.Add(new FilterItem<string>()
                {
                    IsSelected = true,
                    Item = team.Item.Value
                });

            }
            // The new list is handed over whole, so an empty selection produces an empty list.
            ViewModel.UpdateFilters(filter);
        }

        private void OnBindFilterViewHolder(FilterItemViewHolder viewHolder, IFilterItem<TeamFilterItem> item, int position)
        {
            viewHolder.ItemView.FindViewById<TextView>(Resource.Id.item_text).Text = item.Item.Value;
            // The background switches between the selected shape and the default shape according
            // to IsSelected.
            viewHolder.ItemView.FindViewById<LinearLayout>(Resource.Id.item_root).SetBackgroundResource(item.IsSelected ? Resource.Drawable.selected_filter_shape : Resource.Drawable.default_wellbeing_btn_shape);
        }


        private WellBeingTeamViewHolder CreateWellBeingTeamViewHolder(ViewGroup parent, int type)
        {
            return new WellBeingTeamViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_list_well_beings_teams, parent, false));
        }

        private void OnBindWellBeingTeam(WellBeingTeamViewHolder viewHolder, TeamWelBeingDailyRecord item, int position)
        {
            viewHolder.SetHolder(item.TeamName);
            // The click handler captures this row's record, so opening details uses the item bound
            // at this point.
            viewHolder.SetClick(viewHolder.ItemView, (e, v) => ViewModel.GoToWellBeingTeamDetailsView(item));
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unhooks the handler added in OnCreateOptionsMenu; this again assumes the menu was
            // created.
            filterMenuItem.ActionView.Click -= OnFilterClick;
            
            // The clear-filters label, which carries the command attached in OnCreate, is disposed
            // before the bindings are detached.
            ClearFiltersLabel.Dispose();

            foreach (var binding in bindings)
            {
                // Detaching stops each binding from updating views once the activity is gone.
                binding.Detach();
            }

            bindings.Clear();
        }

        /// <summary>
        /// Set when the menu is created; its visibility follows HasFiltersEnabled through a
        /// binding.
        /// </summary>
        private ImageView FilterBadge { get; set; }

        //calendar

        public CalendarView Calendar => calendar ?? (calendar = FindViewById<CalendarView>(Resource.Id.calendar_container));

        /// <summary>
        /// Each view is found on first access and cached in the matching field below, so these
        /// properties only work after SetContentView.
        /// </summary>
        public RecyclerView ActiveFiltersRecyclerView => active_filters_recyclerView ?? (active_filters_recyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view_active_filters));
        public RecyclerView WellBeingTeamsList => wellBeingTeamsList ?? (wellBeingTeamsList = FindViewById<RecyclerView>(Resource.Id.well_beings_teams_list));
        public View PlaceHoldersContainer => placeholdersContainer ?? (placeholdersContainer = FindViewById<View>(Resource.Id.placeholders_container));
        public TextView NoFilteredContentLabel => noFilteredContentLabel ?? (noFilteredContentLabel = FindViewById<TextView>(Resource.Id.no_filter_label));
        TextView ClearFiltersLabel => clearFiltersLabel ?? (clearFiltersLabel = FindViewById<TextView>(Resource.Id.clear_filters_label));
        public TextView NoContentLabel => noContentLabel ?? (noContentLabel = FindViewById<TextView>(Resource.Id.no_content_label));
        private CalendarView calendar;
        private RecyclerView active_filters_recyclerView;
        private RecyclerView wellBeingTeamsList;
        private View placeholdersContainer;
        private TextView noFilteredContentLabel;
        private TextView clearFiltersLabel;
        private TextView noContentLabel;
    }
}
