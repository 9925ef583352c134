/*
 * Shows the players of one training unit in a vertical list, or a text when there are none, and
 * lets each row send feedback for its player. The fragment loads the unit into its view model in
 * OnCreate. It binds the player count to the visibility of the list and of the empty text, and
 * wires an adapter whose rows call back into the view model. Views are inflated and looked up
 * lazily through the properties at the end, so OnCreate can reach them before OnCreateView returns
 * the same cached layout.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain.Training;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Decorators;
using BELDEREN.Common.Droid.Utils;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;

namespace TelvaLin.Coach.Droid.Fragments
{
    public class TDPlayersFragment : Fragment
    {
        /// <summary>
        /// Bindings made in OnCreate. OnDestroy detaches and clears them so later count changes in
        /// the view model stop reaching these views.
        /// </summary>
        private IList<Binding> binds;
        private readonly TrainingDetailPlayerViewModel viewModel = ViewModelLocator.Get<TrainingDetailPlayerViewModel>();
        private readonly TrainingUnit trainingUnit;
        private View contentView;
        private RecyclerView playersRecyclerView;
        private TextView noPlayersTextView;

        public TDPlayersFragment(TrainingUnit trainingUnit)
        {
            this.trainingUnit = trainingUnit;
        }

        /// <summary>
        /// Used when the system makes the fragment again; it takes the unit the detail screen holds.
        /// </summary>
        public TDPlayersFragment() : this(ViewModelLocator.Get<TrainingDetailViewModel>().TrainingUnit)
        {
        }

        #region Lifecycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Loads the players of the unit passed at construction; the bindings and the adapter
            // below read viewModel.Players.
            viewModel.LoadData(trainingUnit);

            // Both bindings watch the same count, converted in opposite ways. With 0 players the
            // list is hidden and the empty text shown; with 3 players it is the reverse.
            binds = new List<Binding>
                    {
                        this.SetBinding(
                            () => viewModel.Players.Count,
                            () => PlayersRecyclerView.Visibility)
                            .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                        this.SetBinding(
                            () => viewModel.Players.Count,
                            () => NoPlayersTextView.Visibility)
                            .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero)
                    };

            // OnCreate runs before OnCreateView, so touching PlayersRecyclerView here is what
            // first inflates ContentView. The adapter renders viewModel.Players through
            // CreateViewHolder and BindViewHolder below.
            PlayersRecyclerView.SetAdapter(viewModel.Players.GetRecyclerAdapter<TrainingUnitPlayer, TrainingDetailsPlayerViewHolder>(BindViewHolder, CreateViewHolder));
            PlayersRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // GetDimension returns the dp_8 resource in pixels, and the cast drops any fraction.
            PlayersRecyclerView.AddItemDecoration(new SimpleSpacingRecyclerViewDecorator((int)Resources.GetDimension(Resource.Dimension.dp_8), LinearLayoutManager.Vertical));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var bind in binds)
                bind.Detach();

            binds.Clear();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returns the layout already inflated when OnCreate first used the views, rather than
            // inflating with the given inflater.
            return ContentView;
        }

        #endregion

        #region Private methods

        private TrainingDetailsPlayerViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row itself.
            return new TrainingDetailsPlayerViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.lytListItemTrainingDetailsPlayer, parent, false));
        }

        private void BindViewHolder(TrainingDetailsPlayerViewHolder holder, TrainingUnitPlayer trainingUnitPlayer, int position)
        {
            // The callback receives the feedback a row produces and passes it, with this row's
            // player, to the view model's update.
            holder.Update(Activity, trainingUnitPlayer, async (playerFeedback) =>
            {
                await viewModel.UpdatePlayerPlayerAsync(trainingUnitPlayer, playerFeedback);
            });
        }

        #endregion

        #region Views

        /// <summary>
        /// Inflated once with no parent and then cached; the two view properties below search
        /// inside this layout.
        /// </summary>
        public View ContentView => contentView ?? (contentView = LayoutInflater.From(Context).Inflate(Resource.Layout.fragment_td_players, null));

        public RecyclerView PlayersRecyclerView => playersRecyclerView ?? (playersRecyclerView = ContentView.FindViewById<RecyclerView>(Resource.Id.playerRecyclerView));

        public TextView NoPlayersTextView => noPlayersTextView ?? (noPlayersTextView = ContentView.FindViewById<TextView>(Resource.Id.noPlayersTextView));

        #endregion
    }
}
