/*
 * Shows a training-plan screen with a calendar, a list of training items filtered by team, and a
 * horizontal strip of the active filters. OnCreate inflates the layout, attaches recycler adapters
 * to the view model's filtered list and selected filters, and wires data bindings so that loading
 * state, filter count and list size drive which views are visible. The view model's data is loaded
 * only after everything is wired. The options menu adds a filter button that opens a multi-select
 * bottom sheet; the picked team names go back to the view model. OnDestroy detaches every binding
 * collected along the way.
 */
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
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Java.Text;
using TelvaLin.Coach.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrainingActivity : MenuActivity, IDataContext<TrainingViewModel>
    {
        /// <summary>
        /// Holds every binding made in OnCreate and OnCreateOptionsMenu, so OnDestroy can detach
        /// them all in one pass.
        /// </summary>
        private IList<Binding> bindings;
        /// <summary>
        /// Set in OnCreateOptionsMenu; its item id tells filter clicks apart in
        /// OnOptionsItemSelected.
        /// </summary>
        private Android.Views.IMenuItem filterMenuItem;

        /// <summary>
        /// Resolved through the locator on each access rather than stored in a field.
        /// </summary>
        public TrainingViewModel ViewModel => ViewModelLocator.Get<TrainingViewModel>();

        ImageView FilterBadge { get; set; }

        private BELDEREN.Common.Droid.Widgets.CalendarView calendar;
        /// <summary>
        /// Each of these views is looked up on first access and then cached, so none may be read
        /// before SetContentView has run in OnCreate.
        /// </summary>
        public BELDEREN.Common.Droid.Widgets.CalendarView Calendar => calendar ?? (calendar = FindViewById<BELDEREN.Common.Droid.Widgets.CalendarView>(Resource.Id.calendar));

        private RecyclerView active_filters_recyclerView;
        public RecyclerView ActiveFiltersRecyclerView => active_filters_recyclerView ?? (active_filters_recyclerView = FindViewById<RecyclerView>(Resource.Id.active_filters_recyclerView));

        private RecyclerView trainingList;
        public RecyclerView TrainingList => trainingList ?? (trainingList = FindViewById<RecyclerView>(Resource.Id.trainingList));

        private View placeholdersContainer;
        public View PlaceHoldersContainer => placeholdersContainer ?? (placeholdersContainer = FindViewById<View>(Resource.Id.place_holders_container));

        private TextView noFilteredContentLabel;
        public TextView NoFilteredContentLabel => noFilteredContentLabel ?? (noFilteredContentLabel = FindViewById<TextView>(Resource.Id.noFilteredContentLabel));

        private TextView clearFiltersLabel;
        TextView ClearFiltersLabel => clearFiltersLabel ?? (clearFiltersLabel = FindViewById<TextView>(Resource.Id.clearFiltersLabel));

        private TextView noContentLabel;
        public TextView NoContentLabel => noContentLabel ?? (noContentLabel = FindViewById<TextView>(Resource.Id.noContentLabel));

        /// <summary>
        /// Declared async void, so the work after the awaited load finishes after Android has
        /// already returned from OnCreate.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.training);
            SupportActionBar.SetTitle(Resource.String.basic_training);

            TrainingList.SetLayoutManager(new LinearLayoutManager(this));
            TrainingList.SetAdapter(ViewModel.FilteredTrainingList.GetRecyclerAdapter(OnBindTraining, CreateTrainingViewHolder));

            ActiveFiltersRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
            ActiveFiltersRecyclerView.SetAdapter(ViewModel.SelectedFilters.GetRecyclerAdapter(BindFilterViewHolder, CreateFilterViewHolder));

            // Underlines the whole "clear" text, from index 0 to its length, so it reads as a
            // link.
            var span = new SpannableString(GetString(Resource.String.clear_button));
            span.SetSpan(new UnderlineSpan(), 0, span.Length(), 0);
            ClearFiltersLabel.TextFormatted = span;

            // The visibility rules work together. With zero selected filters, only the no-content
            // label shows. With one or more, the no-filtered-content label and the clear link show
            // instead. The placeholder container appears whenever the filtered list is empty. For
            // example, two filters that match nothing leave the placeholders visible with the
            // filtered message and the clear link. Selected and focused dates are two-way, so
            // calendar taps flow back to the view model.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),

                this.SetBinding(() => ViewModel.AllTrainingPlans)
                .WhenSourceChanges(UpdateCalendarEvents),

                this.SetBinding(() => ViewModel.HasFiltersEnabled, () => ActiveFiltersRecyclerView.Visibility, BindingMode.OneWay)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),

                this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay),

                this.SetBinding(() => ViewModel.FilteredTrainingList.Count, () => PlaceHoldersContainer.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),

                this.SetBinding(() => ViewModel.SelectedFilters.Count, () => NoContentLabel.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),

                this.SetBinding(() => ViewModel.SelectedFilters.Count, () => NoFilteredContentLabel.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),

                this.SetBinding(() => ViewModel.SelectedFilters.Count, () => ClearFiltersLabel.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
            };

            // Tapping the underlined label runs the view model's command that clears the filters.
            ClearFiltersLabel.SetCommand(CLICK_EVENT, ViewModel.ClearFilterCommand);

            // Offers three years around the current UTC year, Y-1, Y and Y+1, plus the locale's
            // month names. Events use the plan keys if plans exist yet; otherwise null is passed,
            // and the AllTrainingPlans binding refreshes them later.
            this.Calendar.SetUp(years: new List<string> {
                    (DateTime.UtcNow.Year - 1).ToString(),
                    DateTime.UtcNow.Year.ToString(),
                    (DateTime.UtcNow.Year + 1).ToString()
                }, months: new DateFormatSymbols().GetMonths().ToList(),
                    events: ViewModel.AllTrainingPlans?.Keys.ToList()
                );

            // Runs last, so the bindings and adapters are already in place to react to the loaded
            // data.
            await this.ViewModel.LoadDataAsync();
        }

        /// <summary>
        /// Called by the AllTrainingPlans binding whenever the plans change; it passes the plan
        /// keys as calendar events, or null when there are no plans.
        /// </summary>
        void UpdateCalendarEvents()
        {
            Calendar.UpdateEvents(ViewModel.AllTrainingPlans?.Keys.ToList());
        }

        /// <summary>
        /// Inflates one chip for the active-filters strip without attaching it to the parent; the
        /// recycler does that.
        /// </summary>
        CachingViewHolder CreateFilterViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.cell_filter_view, parent, false);

            return new FilterViewHolder(itemView);
        }

        /// <summary>
        /// The remove callback captures this row's filter string, so tapping it removes exactly
        /// that filter from the view model.
        /// </summary>
        void BindFilterViewHolder(CachingViewHolder holder, string filter, int position)
        {
            var viewHolder = holder as FilterViewHolder;

            viewHolder.SetHolder(filter, (e, v) =>
            {
                ViewModel.RemoveFilter(filter);
            });
        }

        /// <summary>
        /// Builds the filter button as a custom action view that is always shown, and picks out its
        /// badge image.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            filterMenuItem = menu.Add(0, Resource.Id.menu_activity, 0, string.Empty);
            filterMenuItem.SetActionView(Resource.Layout.filter_button);
            filterMenuItem.SetShowAsAction(ShowAsAction.Always);
            filterMenuItem.ActionView.Click += OnFilterClick;

            FilterBadge = filterMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.iv_filter_badge);

            // Added here, not in OnCreate, because the badge exists only once the menu is built.
            // It relies on bindings having been created in OnCreate. The badge shows while any
            // filter is enabled.
            bindings.Add(this.SetBinding(() => ViewModel.HasFiltersEnabled, () => FilterBadge.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));

            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Clicks on the custom action view are sent through the same path as a normal menu
        /// selection.
        /// </summary>
        void OnFilterClick(object sender, EventArgs e)
        {
            OnOptionsItemSelected(filterMenuItem);
        }

        /// <summary>
        /// Opens the filter sheet without waiting for it, or runs the back command for Home. It
        /// reports every item as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == filterMenuItem.ItemId)
            {
                ShowFilterAsync();
            }
            else if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }

            return true;
        }

        /// <summary>
        /// Shows a multi-select sheet over the view model's team filters. Once it is dismissed,
        /// only the ticked entries are kept. For example, with five teams and two ticked, two
        /// string filters holding those team values are passed to UpdateFilters.
        /// </summary>
        private async Task ShowFilterAsync()
        {
            var filters = ViewModel.Filters;

            var dialog = new BELDEREN.Common.Droid.Widgets.BottomSheetListFilter<IFilterItem<TeamFilterItem>, TeamFilterItem>(
                 filter_items: filters,
                 main_layoutId: Resource.Layout.bottom_sheet_filter,
                 recyclerViewId: Resource.Id.recyclerView,
                 row_layoutId: Resource.Layout.cell_bottom_sheet_team_filter,
                 onBind: OnBindFilterViewHolder,
                 selectionType: BELDEREN.Common.Core.Enums.BottomSheetFilterSelectionType.Multiple);

            dialog.Title = this.GetString(Resource.String.filter_bottom_sheet_default_title);

            var filterItems = await dialog.PresentAsync(this);

            // PresentAsync returns the whole list; only entries flagged as selected become
            // filters.
            var selected = filterItems.Where(it => it.IsSelected).ToList();
            var teamFilters = new List<IFilterItem<string>>();
            foreach (var item in selected)
            {
                // Each selected team becomes a string filter holding its value, marked as
                // selected.
                teamFilters.Add(new FilterItem<string>()
                {
                    IsSelected = true,
                    Item = item.Item.Value
                });
            }
            ViewModel.UpdateFilters(teamFilters);
        }

        /// <summary>
        /// Selected teams get the highlighted background, and all others get the plain one; this
        /// runs again whenever a row is rebound.
        /// </summary>
        void OnBindFilterViewHolder(FilterItemViewHolder viewHolder, IFilterItem<TeamFilterItem> item, int position)
        {
            viewHolder.ItemView.FindViewById<TextView>(Resource.Id.tv_team_filter_value).Text = item.Item.Value;
            viewHolder.ItemView.FindViewById<LinearLayout>(Resource.Id.ll_team_filter).SetBackgroundResource(item.IsSelected ? Resource.Drawable.bg_cell_team_filter_selected : Resource.Drawable.bg_cell_team_filter);
        }

        TrainingViewHolder CreateTrainingViewHolder(ViewGroup parent, int type)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context)
              .Inflate(Resource.Layout.cell_training_plan, parent, false);
            return new TrainingViewHolder(itemView);
        }

        /// <summary>
        /// Fills the cell from the item, and a tap opens that item through the view model.
        /// </summary>
        void OnBindTraining(TrainingViewHolder viewHolder, TrainingItem item, int position)
        {
            viewHolder.SetHolder(item);
            viewHolder.SetClick(viewHolder.ItemView, (e, v) =>
            {
                ViewModel.GoToTrainingView(item);
            });
        }

        /// <summary>
        /// Reverses the setup. It unhooks the filter click handler, disposes the clear label, and
        /// detaches every binding so none keeps updating views after the activity is gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            filterMenuItem.ActionView.Click -= OnFilterClick;
            ClearFiltersLabel.Dispose();

            // Clearing after detaching leaves the list empty.
            foreach (var bind in bindings)
            {
                bind.Detach();
            }
            bindings.Clear();
        }
    }
}
