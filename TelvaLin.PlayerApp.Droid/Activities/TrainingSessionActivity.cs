/*
 * Shows a portrait screen listing training sessions from TrainingSessionViewModel in a
 * RecyclerView, with pull-to-refresh and loading and no-results indicators bound to view-model
 * flags. OnCreate sets the layout, builds the list adapter, attaches bindings and the refresh
 * handler, then loads data; OnDestroy detaches them. Tapping a session without an intensity opens
 * a bottom-sheet form whose answer is submitted and followed by a reload; a session that already
 * has one is only displayed.
 */
using Android.App;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.Droid.Widgets;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TrainingSessionActivity : MenuActivity, IDataContext<TrainingSessionViewModel>
    {
        /// <summary>
        /// Filled by SetBindings and emptied by ClearBinds, so SetBindings must run before
        /// OnDestroy.
        /// </summary>
        private IList<Binding> bindings;
        /// <summary>
        /// Cached on first access by the lookup properties at the end of the class.
        /// </summary>
        private SwipeRefreshLayout _refresherView;
        private RecyclerView _trainingSessionRecyclerView;
        private Android.Widget.TextView _noResultsView;

        /// <summary>
        /// Resolved from the locator on every access rather than held in a field.
        /// </summary>
        public TrainingSessionViewModel ViewModel => ViewModelLocator.Get<TrainingSessionViewModel>();

        /// <summary>
        /// SetContentView must come first, because the lazy view properties look views up in this
        /// layout. The final load is awaited after the framework has regained control, since the
        /// method is async void.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.training_session);
            SupportActionBar.SetTitle(Resource.String.menu_training);

            InitRecycler();
            SetBindings();
            RefresherView.Refresh += Refreshing;
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ClearBinds();
            RefresherView.Refresh -= Refreshing;
        }
        /// <summary>
        /// Relies on bindings being non-null, which holds only after SetBindings has run.
        /// </summary>
        private void ClearBinds()
        {
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        /// <summary>
        /// IsLoading true makes LoadingView visible, and HasTrainingSession true hides
        /// NoResultsView.
        /// </summary>
        private void SetBindings()
        {
            bindings = new List<Binding>
            {
                 this.SetBinding(() => ViewModel.IsLoading, () =>
                        LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.HasTrainingSession, () => NoResultsView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
            };

        }

        /// <summary>
        /// The spinner is cleared only after the reload finishes, so it stays visible during the
        /// load.
        /// </summary>
        private async void Refreshing(object sender, object e)
        {
            await ViewModel.LoadDataAsync();
            RefresherView.Refreshing = false;
        }

        private void InitRecycler()
        {
            TrainingSessionRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
            // The adapter tracks the view model's item list and calls back into the two methods
            // below.
            TrainingSessionRecyclerView.SetAdapter(ViewModel.TrainingSessionItemsList.GetRecyclerAdapter(BindViewHolder, CreateViewHolder));
        }

        private CachingViewHolder CreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches item views itself.
            return new TrainingSessionViewHolder(LayoutInflater.Inflate(Resource.Layout.training_sessions_item, parent, false));
        }

        /// <summary>
        /// The cast holds because CreateViewHolder only ever creates TrainingSessionViewHolder.
        /// </summary>
        private void BindViewHolder(CachingViewHolder vh, TrainingSession trainingSession, int position)
        {
            (vh as TrainingSessionViewHolder).SetTrainingSession(trainingSession, OnTrainingSessionClick);
        }

        private async Task OnTrainingSessionClick(TrainingSession trainingSession)
        {
            var bottomSheetTrainingForm = new BottomSheetTrainingForm();
            // A null result means no value was returned, so nothing is changed or submitted.
            if (!trainingSession.Intensity.HasValue)
            {
                var result = await bottomSheetTrainingForm.ShowTrainingIntensityFormAsync(this, trainingSession);
                if (result.HasValue)
                {
                    trainingSession.Intensity = result.Value;
                    await ViewModel.SubmitTrainingSessionEvaluation(trainingSession);
                    await ViewModel.LoadDataAsync();
                }
                return;
            }
            bottomSheetTrainingForm.ShowTrainingIntensity(this, trainingSession);
        }

        /// <summary>
        /// Each property calls FindViewById once and reuses the cached view afterwards.
        /// </summary>
        public SwipeRefreshLayout RefresherView => _refresherView ?? (_refresherView = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher));
        public RecyclerView TrainingSessionRecyclerView => _trainingSessionRecyclerView ?? (_trainingSessionRecyclerView = FindViewById<RecyclerView>(Resource.Id.trainigSessionRecycler));
        public Android.Widget.TextView NoResultsView => _noResultsView ?? (_noResultsView = FindViewById<Android.Widget.TextView>(Resource.Id.noResultsMessage));

    }
}
