/*
 * Shows a portrait screen listing the players of a training unit, with data and loading state
 * taken from EffortPerceptionViewModel. OnCreate inflates the layout and binds the player count
 * and loading flag to the visibility of the empty text, the list and the loading view. It then
 * hooks toolbar back navigation, asks the view model to load data, and attaches a recycler adapter
 * built over the view model's player collection. The options menu adds a legend button that opens
 * a bottom sheet. OnDestroy unhooks the handlers and detaches every binding made in OnCreate.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Droid.ViewHolders;
using TelvaLin.Coach.Droid.Widgets;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using System.Collections.Generic;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/common.theme.base.fullscreen")]
    public class EffortPerceptionActivity : BaseActivity, IDataContext<EffortPerceptionViewModel>
    {
        private BottomSheetEffortLegend effortLegendBottomsheet;
        private IMenuItem legendMenuItem;
        /// <summary>
        /// Kept so OnDestroy can detach each binding made in OnCreate.
        /// </summary>
        private IList<Binding> bindings;
        private RecyclerView playersRecyclerView;
        private Android.Widget.TextView noInfoTextView;

        /// <summary>
        /// Resolved through the locator on every access rather than stored in a field.
        /// </summary>
        public EffortPerceptionViewModel ViewModel => ViewModelLocator.Get<EffortPerceptionViewModel>();
        /// <summary>
        /// Looked up once and then cached, so it must first be read after SetContentView or
        /// FindViewById finds no view.
        /// </summary>
        public RecyclerView PlayersRecyclerView => playersRecyclerView ?? (playersRecyclerView = FindViewById<RecyclerView>(Resource.Id.recViewEffortPerceptionPlayers));
        public Android.Widget.TextView NoInfoTextView => noInfoTextView ?? (noInfoTextView = FindViewById<Android.Widget.TextView>(Resource.Id.tvEffortPerceptionNoInfo));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Activity_EffortPerception);

            // The two count bindings are complementary: with 0 players only the no-info text
            // shows, and with 3 only the list shows.
            bindings = new List<Binding>()
            {
                this.SetBinding(() => ViewModel.TrainingUnitPlayers.Count, () => NoInfoTextView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TrainingUnitPlayers.Count, () => PlayersRecyclerView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
            };

            SupportActionBar.SetTitle(Resource.String.effort_perception_title);
            AppBarLayout.Visibility = ViewStates.Visible;

            Toolbar.SetNavigationIcon(Resource.Drawable.ic_back_arrow);
            Toolbar.NavigationClick += Toolbar_NavigationClick;

            ViewModel.LoadData();

            // The adapter creates rows with CreateViewHolder and fills them with BindViewHolder
            // for each player in the collection.
            PlayersRecyclerView.SetAdapter(ViewModel.TrainingUnitPlayers.GetRecyclerAdapter(BindViewHolder, CreateViewHolder));
            PlayersRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));

            // One instance is reused for every tap, which lets the IsAdded check see a sheet that
            // is already showing.
            effortLegendBottomsheet = new BottomSheetEffortLegend();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The menu may never have been created, e.g. when the activity is left at once.
            legendMenuItem?.ActionView.Click -= ShowLegendBottomsheet;
            Toolbar.NavigationClick -= Toolbar_NavigationClick;

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        /// <summary>
        /// Back navigation is handed to the view model's command, with no parameter.
        /// </summary>
        private void Toolbar_NavigationClick(object sender, Toolbar.NavigationClickEventArgs e) => ViewModel.BackCommand.Execute(null);

        private EffortPerceptionViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
           // The view is not attached to the parent here, because the RecyclerView attaches rows
           // itself.
           return new EffortPerceptionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CellEffortPerceptionPlayer, parent, false));
        }

        private void BindViewHolder(EffortPerceptionViewHolder holder, TrainingUnitPlayer item, int position)
        {
            holder.Update(item);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The title is left empty because the action view set below draws the button.
            legendMenuItem = menu.Add(0, Resource.Id.menu_item_legend, 0, string.Empty);
            legendMenuItem.SetActionView(Resource.Layout.Button_GoalsAndLinks);
            legendMenuItem.SetShowAsAction(ShowAsAction.Always);
            // This handler is removed again in OnDestroy.
            legendMenuItem.ActionView.Click += ShowLegendBottomsheet;

            return base.OnCreateOptionsMenu(menu);
        }

        private void ShowLegendBottomsheet(object sender, System.EventArgs e)
        {
            // Added at once, and only when it is not added yet: a second tap while the sheet shows
            // would add the same fragment twice, which throws.
            if (!effortLegendBottomsheet.IsAdded)
                effortLegendBottomsheet.ShowNow(SupportFragmentManager, nameof(BottomSheetEffortLegend));
        }
    }
}
