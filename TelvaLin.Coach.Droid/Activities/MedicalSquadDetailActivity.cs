/*
 * Shows a list of team status players and a row of removable active filters, all driven by a
 * MedicalSquadDetailViewModel taken from the locator. OnCreate inflates the layout and sets up the
 * toolbar. It then binds view visibility to collection counts and the loading flag, wires two
 * recycler adapters over view model collections, and finally awaits the async load.
 * OnCreateOptionsMenu adds a filter action that opens a multi-select bottom sheet and applies the
 * chosen filters. OnDestroy undoes the handlers and bindings from both methods, so it expects the
 * menu to have been created first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Decorators;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.ViewHolders;
using BELDEREN.Common.Droid.Widgets;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using TelvaLin.Coach.Droid.ViewHolders;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.fullscreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MedicalSquadDetailActivity : BaseActivity, IDataContext<MedicalSquadDetailViewModel>
    {
        #region Members
        /// <summary>
        /// Collects every binding made in OnCreate and OnCreateOptionsMenu so OnDestroy can detach
        /// them all in one pass.
        /// </summary>
        IList<Binding> bindings;
        IMenuItem filterMenuItem;
        ImageView BadgeImageView;
        #endregion

        #region Properties 
        /// <summary>
        /// Resolved through the locator on every access rather than stored in a field.
        /// </summary>
        public MedicalSquadDetailViewModel ViewModel => ViewModelLocator.Get<MedicalSquadDetailViewModel>();
        #endregion

        #region Lifecycle
        /// <summary>
        /// Marked async void because it overrides a lifecycle method; the awaited load at the end
        /// runs only after the layout, bindings and adapters are in place.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_medical_squad_detail);

            SetupToolbar();

            ViewModel.LoadData();

            // Each binding turns a count or flag into a visibility. For example, a
            // TeamStatusPlayers.Count of 0 shows NoPlayersTextView and hides PlayersRecyclerView,
            // while any count above zero does the reverse.
            this.bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.ActiveFiltersList.Count, () => ActiveFiltersRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.TeamStatusPlayers.Count, () => NoPlayersTextView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TeamStatusPlayers.Count, () => PlayersRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
            };


            // The dimension is read in pixels and truncated by the int cast, then used as the gap
            // between vertical player rows.
            var spacing = (int)Resources.GetDimension(Resource.Dimension.common_padding_default);
            // The adapter reads rows from the view model collection, creating them with
            // CreateViewHolder and filling them with BindViewHolder.
            this.PlayersRecyclerView.SetAdapter(ViewModel.TeamStatusPlayers.GetRecyclerAdapter(BindViewHolder, CreateViewHolder));
            this.PlayersRecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
            this.PlayersRecyclerView.AddItemDecoration(new SimpleSpacingRecyclerViewDecorator(spacing, LinearLayoutManager.Vertical));

            // Active filters use their own holders and are laid out in one horizontal row.
            this.ActiveFiltersRecyclerView.SetAdapter(ViewModel.ActiveFiltersList.GetRecyclerAdapter(this.BindFilterViewHolder, this.CreateFilterViewHolder));
            this.ActiveFiltersRecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Horizontal });

            await this.ViewModel.LoadDataAsync();
        }

        /// <summary>
        /// Unsubscribes the handlers added in SetupToolbar and OnCreateOptionsMenu and detaches
        /// every collected binding; filterMenuItem must already be set by OnCreateOptionsMenu.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Toolbar.NavigationClick -= Toolbar_NavigationClick;
            filterMenuItem.ActionView.Click -= this.ShowFilterAsync;
            foreach (var item in bindings)
            {
                item.Detach();
            }
            bindings.Clear();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The item gets an empty title because its look comes from the custom action view set
            // next.
            this.filterMenuItem = menu.Add(0, Resource.Id.menu_filter, 0, string.Empty);
            this.filterMenuItem.SetActionView(Resource.Layout.layout_settings_badge_filter);
            this.filterMenuItem.SetShowAsAction(ShowAsAction.Always);
            // Clicks are taken from the action view itself, and OnDestroy removes this
            // subscription.
            this.filterMenuItem.ActionView.Click += this.ShowFilterAsync;
            this.BadgeImageView = this.filterMenuItem.ActionView.FindViewById<ImageView>(Resource.Id.imageview_filter);

            // This binding is added here rather than in OnCreate because BadgeImageView only
            // exists once the action view has been inflated.
            this.bindings.Add(this.SetBinding(() => ViewModel.ActiveFiltersList.Count, () => BadgeImageView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero));

            return base.OnCreateOptionsMenu(menu);
        }
        #endregion

        #region Methods

        void SetupToolbar()
        {
            SupportActionBar.SetTitle(Resource.String.purchase_squad_title);
            AppBarLayout.Visibility = ViewStates.Visible;
            Toolbar.SetNavigationIcon(Resource.Mipmap.icon_back);
            Toolbar.NavigationClick += Toolbar_NavigationClick;
        }

        /// <summary>
        /// BindViewHolder casts to MedicalPlayersViewHolder, which holds only because this factory
        /// creates that type.
        /// </summary>
        CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType) => new MedicalPlayersViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_medical, parent, false));

        void BindViewHolder(CachingViewHolder holder, TeamStatusPlayer item, int position) => (holder as MedicalPlayersViewHolder).Update(item);

        CachingViewHolder CreateFilterViewHolder(ViewGroup parent, int viewType) => new FilterViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_filter, parent, false));

        /// <summary>
        /// Each filter holder gets a callback that removes its own filter string from the view
        /// model's active filters.
        /// </summary>
        void BindFilterViewHolder(CachingViewHolder holder, string filter, int position) => (holder as FilterViewHolder).SetHolder(filter, (e, v) => { ViewModel.RemoveActiveFilter(filter); });

        /// <summary>
        /// Back navigation is left to the view model's BackCommand.
        /// </summary>
        void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e) => this.ViewModel.BackCommand.Execute(null);

        /// <summary>
        /// Awaits the bottom sheet over AvailableFilters and passes the Item strings of the entries
        /// marked IsSelected to ApplyFilters. If three entries come back and two are selected,
        /// ApplyFilters gets those two strings; if none are selected, it gets an empty list.
        /// </summary>
        async void ShowFilterAsync(object sender, EventArgs e)
        {
            var availableFilters = await new BottomSheetListFilter<IFilterItem<string>, string>(this.ViewModel.AvailableFilters, Resource.Layout.layout_horizontal_filter_list, Resource.Id.textview_cancel, Resource.Layout.list_item_filter_item, FilterBindViewHolder, BottomSheetFilterSelectionType.Multi) { Title = this.GetString(Resource.String.common_form_filter) }.PresentAsync(this);
            this.ViewModel.ApplyFilters(availableFilters.Where(filter => filter.IsSelected).Select(filter => filter.Item).ToList());
        }

        /// <summary>
        /// Builds a new delegate on each access that writes the filter text and picks the selected
        /// or unselected background drawable from IsSelected.
        /// </summary>
        Action<FilterItemViewHolder, IFilterItem<string>, int> FilterBindViewHolder =>
            (holder, item, position) =>
            {
                holder.ItemView.FindViewById<TextView>(Resource.Id.textview_text).Text = item.Item;
                holder.ItemView.FindViewById<LinearLayout>(Resource.Id.linearlayout_content).SetBackgroundResource(item.IsSelected ? Resource.Drawable.checkbox_background_selected : Resource.Drawable.checkbox_background_unselected);
            };

        #endregion

        #region Views
        RecyclerView activeFiltersRecyclerView;
        /// <summary>
        /// Looked up on first access and then cached, so the first access must come after
        /// SetContentView.
        /// </summary>
        public RecyclerView ActiveFiltersRecyclerView => activeFiltersRecyclerView ?? (activeFiltersRecyclerView = this.FindViewById<RecyclerView>(Resource.Id.recyclerview_active_filters));


        RecyclerView playersRecyclerView;
        public RecyclerView PlayersRecyclerView => playersRecyclerView ?? (playersRecyclerView = this.FindViewById<RecyclerView>(Resource.Id.recyclerview_players));
        #endregion

        #region Dialogs
        TextView noPlayersTextView;
        /// <summary>
        /// Uses the same cached lookup for the text shown when no players are listed.
        /// </summary>
        public TextView NoPlayersTextView => noPlayersTextView ?? (noPlayersTextView = this.FindViewById<TextView>(Resource.Id.textview_no_results));
        #endregion
    }
}
