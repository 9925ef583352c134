/*
 * A fragment lists the training phases of one training unit and shows a text instead when there
 * are none. It takes its view model from the locator when it is constructed, and it keeps the unit
 * from whichever constructor ran. OnCreate binds the phase count to the visibility of the list and
 * the text, attaches the adapter and layout to a content view inflated on demand, and then loads
 * the unit's phases. OnCreateView hands back that same cached view. Tapping a row asks the view
 * model to open that phase's detail, and OnDestroy detaches the bindings.
 */
namespace TelvaLin.PlayerApp.Droid.Fragments
{
    using System.Collections.Generic;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using AndroidX.Fragment.App;
    using AndroidX.RecyclerView.Widget;
    using TelvaLin.PlayerApp.Data.Domain;
    using TelvaLin.PlayerApp.Data.Enums;
    using TelvaLin.PlayerApp.Droid.ViewHolders;
    using TelvaLin.PlayerApp.ViewModels.ViewModel;
    using GalaSoft.MvvmLight.Helpers;
    using BELDEREN.Common.Core;
    using BELDEREN.Common.Droid.Converters;
    using BELDEREN.Common.Droid.Decorators;

    /// <summary>
    /// Lists the training phases of one training unit, or shows an empty-state text when there are
    /// none.
    /// </summary>
    public class TDContentsFragment : Fragment
    {
        #region Fields
        /// <summary>
        /// The view model is resolved once, when the field is initialised during construction, and
        /// this instance keeps it.
        /// </summary>
        private readonly TrainingDetailContentsViewModel viewModel = ViewModelLocator.Get<TrainingDetailContentsViewModel>();
        private IList<Binding> binds;
        /// <summary>
        /// LoadData in OnCreate receives this unit.
        /// </summary>
        private readonly TrainingUnit trainingUnit;
        private View contentView;
        private RecyclerView trainingPhaseRecyclerView;
        private TextView noContentTextView;
        #endregion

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

        #region Lifecycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Exactly one of the list and the empty text is visible at a time.
            this.binds = new List<Binding>
            {
                this.SetBinding(() => this.viewModel.TrainingPhaseTypes.Count, () => this.TrainingPhaseRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => this.viewModel.TrainingPhaseTypes.Count, () => this.NoContentTextView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
            };

            // The adapter is attached in OnCreate, before OnCreateView. This works because
            // TrainingPhaseRecyclerView inflates ContentView on its first read.
            this.TrainingPhaseRecyclerView.SetAdapter(this.viewModel.TrainingPhaseTypes.GetRecyclerAdapter<TrainingPhaseType, TrainingDetailContentsViewHolder>(this.BindViewHolder, this.CreateViewHolder));
            this.TrainingPhaseRecyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false));
            // GetDimension returns pixels as a float, and the cast drops the fraction to give the
            // spacing between rows.
            this.TrainingPhaseRecyclerView.AddItemDecoration(new SimpleSpacingRecyclerViewDecorator((int)this.Resources.GetDimension(Resource.Dimension.size_8), true));

            // Loading runs after the adapter and bindings exist so the first results reach the list.
            this.viewModel.LoadData(trainingUnit);
        }

        /// <summary>
        /// Each call returns the same cached view rather than inflating a new one into the
        /// container.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => this.ContentView;

        /// <summary>
        /// Only the bindings are released here; the cached view stays in contentView.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var bind in this.binds)
            {
                bind.Detach();
            }
            this.binds.Clear();
        }
        #endregion

        #region List
        private TrainingDetailContentsViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // The item is inflated with the parent for its layout parameters but is not attached
            // to it, because the RecyclerView adds it itself.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_td_content, parent, false);
            return new TrainingDetailContentsViewHolder(view);
        }

        private void BindViewHolder(TrainingDetailContentsViewHolder holder, TrainingPhaseType trainingPhaseType, int position)
        {
            // The tap opens the exercises of this item's phase type.
            holder.SetHolder(this.Activity, trainingPhaseType, () => this.viewModel.GoToTrainingPhaseDetail(trainingPhaseType));
        }
        #endregion

        #region Views
        /// <summary>
        /// The view is inflated once with no parent. The child lookups below search inside it, so
        /// they work before the fragment's view is created.
        /// </summary>
        public View ContentView => this.contentView ?? (this.contentView = LayoutInflater.From(this.Context).Inflate(Resource.Layout.fragment_td_contents, null));
        public RecyclerView TrainingPhaseRecyclerView => this.trainingPhaseRecyclerView ?? (this.trainingPhaseRecyclerView = this.ContentView.FindViewById<RecyclerView>(Resource.Id.contentsRecyclerView));
        public TextView NoContentTextView => this.noContentTextView ?? (this.noContentTextView = this.ContentView.FindViewById<TextView>(Resource.Id.noContentsTextView));
        #endregion
    }
}
