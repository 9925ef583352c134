/*
 * Shows a searchable, filterable list of player physical reports driven by a PhysicalViewModel
 * taken from a locator. OnCreate inflates the layout, styles the search view, binds view-model
 * values to view visibility, attaches recycler adapters built from the view model's lists, and
 * only then starts the data load. Submitting a search, or clearing it, reloads page 1, and the
 * filter menu item opens a multi-select bottom sheet whose choices go to ApplyFilters together
 * with the current query. The bindings list is shared by SetBindings, OnCreateOptionsMenu and
 * OnDestroy, so it must exist before the menu is created.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhysicalActivity : MenuActivity, IDataContext<PhysicalViewModel>
    {
        /// <summary>
        /// Holds every binding so OnDestroy can detach them; created in SetBindings and extended in
        /// OnCreateOptionsMenu for the filter badge.
        /// </summary>
        private IList<Binding> bindings;
        private IMenuItem filterMenuItem;
        private ImageView FilterBadge;
        /// <summary>
        /// Each view is found on first access and cached in the backing fields below, so these
        /// properties only work after SetContentView has run.
        /// </summary>
        public SearchView SearchView => searchView ?? (searchView = FindViewById<SearchView>(Resource.Id.search_view));
        public RecyclerView ActiveFiltersRecyclerView => activeFiltersRecyclerView ?? (activeFiltersRecyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view_filters));
        public RecyclerView RecyclerView => recyclerView ?? (recyclerView = FindViewById<RecyclerView>(Resource.Id.recycler_view));
        public TextView NoPlayerTextView => noPlayerTextView ?? (noPlayerTextView = FindViewById<TextView>(Resource.Id.no_player));
        /// <summary>
        /// Not stored: every access asks the locator again.
        /// </summary>
        public PhysicalViewModel ViewModel => ViewModelLocator.Get<PhysicalViewModel>();
        private SearchView searchView;
        private RecyclerView activeFiltersRecyclerView;
        private RecyclerView recyclerView;
        private TextView noPlayerTextView;

        /// <summary>
        /// The order matters: styling, bindings and adapters are set up before LoadDataAsync, so
        /// the loading view and the lists react while data arrives.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.physical_activity);
            FixSearchViewPaddingsAndMargins();
            SetLayout();
            SetBindings();
            InitRecyclerView();
            await ViewModel.LoadDataAsync();
        }

        /// <summary>
        /// Undoes what OnCreate and OnCreateOptionsMenu attached; it reads filterMenuItem, so it
        /// relies on the options menu having been created.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
            SearchView.QueryTextChange -= SearchView_QueryTextChange;
            SearchView.QueryTextSubmit -= SearchView_QueryTextSubmit;
            filterMenuItem.ActionView.Click -= OpenFilterBottomView;
        }

        private void FixSearchViewPaddingsAndMargins()
        {
            // Shifts the search view's content left with a negative left padding, then pads the
            // text field equally on both sides by the common_margin_5 dimension.
            SearchView.SetPadding(-6, 0, 0, 0);
            int iconMargins = Resources.GetDimensionPixelSize(Resource.Dimension.common_margin_5);
            var searchPlateView = SearchView.FindViewById<View>(Resource.Id.search_src_text);
            searchPlateView.SetPadding(iconMargins, 0, iconMargins, 0);
        }

        private void SetLayout()
        {
            SupportActionBar.SetTitle(Resource.String.physical_activity_title);
            var textColor = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.common_color_text));

            var searchButton = SearchView.FindViewById<ImageView>(Resource.Id.search_button);
            var closeButton = SearchView.FindViewById<ImageView>(Resource.Id.search_close_button);

            // Multiply tinting recolours the search and close icons with the text colour.
            searchButton.SetColorFilter(textColor, PorterDuff.Mode.Multiply);
            closeButton.SetColorFilter(textColor, PorterDuff.Mode.Multiply);

            var textView = SearchView.FindViewById<SearchView.SearchAutoComplete>(Resource.Id.search_src_text);
            textView.SetHintTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.common_color_hint)));
            textView.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.common_color_text)));

            // Both handlers are removed again in OnDestroy.
            SearchView.QueryTextChange += SearchView_QueryTextChange;
            SearchView.QueryTextSubmit += SearchView_QueryTextSubmit;
        }

        private void SetBindings()
        {
            // Each binding converts a view-model value into a view's Visibility. NoSearchResults
            // drives two views in opposite ways, so the "no player" message and the list replace
            // each other.
            bindings = new List<Binding>
            {
                this.SetBinding(()=> ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(()=> ViewModel.ActiveFiltersList.Count, () => ActiveFiltersRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(()=> ViewModel.NoSearchResults, () => NoPlayerTextView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(()=> ViewModel.NoSearchResults, () => RecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
            };
        }

        private void InitRecyclerView()
        {
            RecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = OrientationHelper.Vertical });
            // Both adapters wrap view-model lists and receive the create and bind delegates
            // defined below.
            RecyclerView.SetAdapter(ViewModel.PlayersList.GetRecyclerAdapter<PhysicalPlayer, PhysicalPlayerReportViewHolder>(BindViewHolder, CreateViewHolder));
            ActiveFiltersRecyclerView.SetAdapter(ViewModel.ActiveFiltersList.GetRecyclerAdapter<string, FilterViewHolder>(BindFilterViewHolder, CreateFilterViewHolder));
            ActiveFiltersRecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = OrientationHelper.Horizontal });
        }

        private FilterViewHolder CreateFilterViewHolder(ViewGroup parent, int viewType)
        {
            return new FilterViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.filter_selected_item, parent, false));
        }

        private void BindFilterViewHolder(FilterViewHolder holder, string filter, int position)
        {
            // The current query is passed along, so removing a filter keeps the search text in the
            // reload.
            holder.SetHolder(filter, (object e, EventArgs v) =>
            {
                ViewModel.RemoveFilter(filter, SearchView.Query);
            });
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The item shows a custom action view whose click opens the filter sheet; its badge
            // image is looked up inside that view.
            filterMenuItem = menu.Add(0, Resource.Id.item_filter, 0, string.Empty);
            filterMenuItem.SetActionView(Resource.Layout.menu_filter_item_layout);
            filterMenuItem.SetShowAsAction(ShowAsAction.Always);
            filterMenuItem.ActionView.Click += OpenFilterBottomView;
            FilterBadge = filterMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.badge_imageview);

            // Added to the shared list, so OnDestroy detaches this binding with the others; the
            // badge shows while any filter is active.
            bindings.Add(this.SetBinding(()=> ViewModel.ActiveFiltersList.Count, () => FilterBadge.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero));

            return base.OnCreateOptionsMenu(menu);
        }

        private PhysicalPlayerReportViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PhysicalPlayerReportViewHolder(LayoutInflater.Inflate(Resource.Layout.physical_player_report_item, parent, attachToRoot: false));
        }

        private async void BindViewHolder(PhysicalPlayerReportViewHolder holder, PhysicalPlayer player, int position)
        {
            holder.SetHolder(player, ViewModel.GetPhotoUrl(player.Photo), GoToReportDetails(player));

            // Paging trigger: binding the second-to-last row asks the view model for more players.
            // With 20 players loaded, binding position 18 starts the request.
            if (position == ViewModel.PlayersList.Count - 2)
            {
                await ViewModel.AddPlayerItemsIfPossibleAsync();
            }
        }

        private EventHandler GoToReportDetails(PhysicalPlayer item)
        {
            // The closure captures this row's player, so each row opens its own reports.
            return (s, e) => ViewModel.GoToInternalReports(item);
        }

        private async void SearchView_QueryTextSubmit(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            // A submitted search always restarts at page 1 with the full query text.
            await ViewModel.LoadPageAsync(1, SearchView.Query);
        }

        private async void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // Only a query that has become empty reloads, with a null query, restoring the
            // unsearched list; typing alone does not load anything.
            if (string.IsNullOrEmpty(e.NewText))
            {
                await ViewModel.LoadPageAsync(1, null);
            }
        }

        private async void OpenFilterBottomView(object sender, EventArgs e)
        {
            var bottomSheetListFilter = new BottomSheetListFilter<IFilterItem<string>, string>(ViewModel.AvailableFilterItems,
                           Resource.Layout.bottom_sheet_header_filter_item,
                           Resource.Id.ok_btn,
                           Resource.Layout.filter_item,
                           FilterBindViewHolder,
                           BELDEREN.Common.Core.Enums.BottomSheetFilterSelectionType.Multiple)
            {
                Title = GetString(Resource.String.bottom_sheet_title_filter_by)
            };
            // Waits for the sheet to close, then keeps only the selected items' strings and
            // applies them with the current search query.
            IList<IFilterItem<string>> selectedFilterItems = await bottomSheetListFilter.PresentAsync(this);
            ViewModel.ApplyFilters(selectedFilterItems.Where(filter => filter.IsSelected).Select(filter => filter.Item).ToList(), SearchView.Query);
        }

        /// <summary>
        /// Shows the filter's text and switches the row background between the selected and
        /// unselected drawables according to IsSelected.
        /// </summary>
        private Action<FilterItemViewHolder, IFilterItem<string>, int> FilterBindViewHolder => (FilterItemViewHolder holder, IFilterItem<string> item, int position) =>
        {
            holder.ItemView.FindViewById<TextView>(Resource.Id.name).Text = item.Item;
            holder.ItemView.FindViewById<LinearLayout>(Resource.Id.background_layout).SetBackgroundResource(item.IsSelected ? Resource.Drawable.item_activity_anterior_player_selected_background : Resource.Drawable.item_activity_anterior_player_unselected_background);
        };
    }
}
