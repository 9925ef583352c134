/*
 * Shows the training phase types of one training unit as a vertical list, or a no-content message
 * when there are none. OnCreate binds the view model's phase-type count to the visibility of both
 * views. It also attaches a recycler adapter generated from that collection and then asks the view
 * model to load the unit. The layout and its two views are inflated and found lazily on first
 * access, so OnCreate can use them before OnCreateView returns that same cached layout. The
 * bindings live until OnDestroy detaches them.
 */
namespace TelvaLin.Coach.Droid.Fragments
{
    using System;
    using System.Collections.Generic;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using AndroidX.RecyclerView.Widget;
    using TelvaLin.Coach.Data.Domain.Training;
    using TelvaLin.Coach.Data.Enums;
    using TelvaLin.Coach.Droid.ViewHolders;
    using GalaSoft.MvvmLight.Helpers;
    using BELDEREN.Common.Core;
    using BELDEREN.Common.Droid.Converters;
    using BELDEREN.Common.Droid.Decorators;
    using BELDEREN.Common.Droid.Utils;
    using TelvaLin.Coach.Core.ViewModel;
    using AndroidX.Fragment.App;

    public class TDContentsFragment : Fragment
    {
        private readonly TrainingDetailContentsViewModel viewModel = ViewModelLocator.Get<TrainingDetailContentsViewModel>();
        private IList<Binding> binds;
        private readonly TrainingUnit trainingUnit;
        private View contentView;
        private RecyclerView trainingPhaseRecyclerView;
        private TextView noContentTextView;

        public TDContentsFragment(TrainingUnit trainingUnit)
        {
            this.trainingUnit = trainingUnit;
        }

        /// <summary>
        /// Used when the system makes the fragment again; it takes the unit the detail screen holds.
        /// </summary>
        public TDContentsFragment() : this(ViewModelLocator.Get<TrainingDetailViewModel>().TrainingUnit)
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Both bindings watch the same count through opposite converters, so the list and the
            // empty message swap visibility as the count moves between zero and non-zero.
            this.binds = new List<Binding>
            {
                this.SetBinding(() => this.viewModel.TrainingPhaseTypes.Count, () => this.TrainingPhaseRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => this.viewModel.TrainingPhaseTypes.Count, () => this.NoContentTextView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
            };

            // Rows come from the view model's collection, with CreateViewHolder making each row
            // view and BindViewHolder filling it.
            this.TrainingPhaseRecyclerView.SetAdapter(this.viewModel.TrainingPhaseTypes.GetRecyclerAdapter<TrainingPhaseType, TrainingDetailContentsViewHolder>(this.BindViewHolder, this.CreateViewHolder));
            this.TrainingPhaseRecyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false));
            this.TrainingPhaseRecyclerView.AddItemDecoration(new SimpleSpacingRecyclerViewDecorator((int)this.Resources.GetDimension(Resource.Dimension.size_8), true));

            // Loading is requested only after the bindings and adapter exist, so whatever it puts
            // into TrainingPhaseTypes can reach the views.
            this.viewModel.LoadData(trainingUnit);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Each binding is detached and the list emptied, so the view model no longer drives
            // this fragment's views once it is destroyed.
            foreach (var bind in this.binds)
            {
                bind.Detach();
            }
            this.binds.Clear();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returns the single cached layout, which OnCreate may already have inflated, and
            // never uses the container.
            return this.ContentView;
        }

        private TrainingDetailContentsViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // The inflate call passes false for attachToRoot because the recycler view attaches
            // row views itself.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_td_content, parent, false);
            return new TrainingDetailContentsViewHolder(view);
        }

        private void BindViewHolder(TrainingDetailContentsViewHolder holder, TrainingPhaseType trainingPhaseType, int position)
        {
            // The callback given to the holder sends this row's phase type to
            // GoToTrainingPhaseDetail.
            holder.SetHolder(this.Activity, trainingPhaseType, () =>
            {
                this.viewModel.GoToTrainingPhaseDetail(trainingPhaseType);
            });
        }

        /// <summary>
        /// Inflated with the fragment's Context and no parent, so it works from OnCreate before any
        /// container exists.
        /// </summary>
        public View ContentView => this.contentView ?? (this.contentView = LayoutInflater.From(this.Context).Inflate(Resource.Layout.fragment_td_contents, null));
        /// <summary>
        /// Each view lookup goes through ContentView, inflating the layout first if needed, and is
        /// cached after the first call.
        /// </summary>
        public RecyclerView TrainingPhaseRecyclerView => this.trainingPhaseRecyclerView ?? (this.trainingPhaseRecyclerView = this.ContentView.FindViewById<RecyclerView>(Resource.Id.contentsRecyclerView));
        public TextView NoContentTextView => this.noContentTextView ?? (this.noContentTextView = this.ContentView.FindViewById<TextView>(Resource.Id.noContentsTextView));
    }
}
