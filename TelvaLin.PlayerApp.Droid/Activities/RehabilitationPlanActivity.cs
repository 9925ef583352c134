/*
 * Lists the user's rehabilitation plans with pull-to-refresh, and a tap on a row hands that plan
 * to the view model. OnCreate builds the list, attaches bindings, hooks the refresh gesture and
 * then awaits the first load. The same HasRehabilitationPlan flag shows either the list or the
 * empty text, never both. OnDestroy detaches the bindings and unhooks the refresh handler.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using System;
using System.Collections.Generic;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RehabilitationPlanActivity : MenuActivity, IDataContext<RehabilitationPlanViewModel>
    {
        private IList<Binding> bindings;

        SwipeRefreshLayout refresherView;
        RecyclerView rehabilitationPlanRecyclerView;
        TextView noResultsView;

        /// <summary>
        /// Resolved from the locator on each access, not held by the activity.
        /// </summary>
        public RehabilitationPlanViewModel ViewModel => ViewModelLocator.Get<RehabilitationPlanViewModel>();

        public SwipeRefreshLayout RefresherView => refresherView ?? (refresherView = FindViewById<SwipeRefreshLayout>(Resource.Id.refresherView));
        public RecyclerView RehabilitationPlanRecyclerView => rehabilitationPlanRecyclerView ?? (rehabilitationPlanRecyclerView = FindViewById<RecyclerView>(Resource.Id.rehabilitationPlanRecyclerView));
        public TextView NoResultsView => noResultsView ?? (noResultsView = FindViewById<TextView>(Resource.Id.noResultsView));

        /// <summary>
        /// async void: OnCreate returns to Android at the first await, and the load finishes
        /// afterwards.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_rehabilitationplan);
            SupportActionBar.SetTitle(Resource.String.rehabilitation_plans);
            
            InitRecycler();
            SetBindings();

            RefresherView.Refresh += Refreshing;

            // Runs last, so the bindings and adapter already observe the view model when data
            // arrives.
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ClearBinds();

            // Unhooked so the refresh view no longer calls back into a destroyed activity.
            RefresherView.Refresh -= Refreshing;
        }

        void ClearBinds()
        {
            // Relies on SetBindings having filled the list in OnCreate.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }

            bindings.Clear();
        }

        void SetBindings()
        {
            // The empty text and the list share one source with opposite converters, so exactly
            // one of them is shown.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.HasRehabilitationPlan, () => NoResultsView.Visibility).ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
                this.SetBinding(() => ViewModel.HasRehabilitationPlan, () => RehabilitationPlanRecyclerView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
            };
        }
        void InitRecycler()
        {
            var layoutManager = new LinearLayoutManager(this, RecyclerView.Vertical, false);
            RehabilitationPlanRecyclerView.SetLayoutManager(layoutManager);
            // The adapter is not kept in a field; the RecyclerView holds it.
            RehabilitationPlanRecyclerView.SetAdapter(ViewModel.RehabilitationPlans.GetRecyclerAdapter(BindViewHolder, CreateViewHolder));
        }

        CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // Not attached to parent here; RecyclerView adds the row itself.
            return new RehabilitationPlanItemViewHolder(LayoutInflater.Inflate(Resource.Layout.itemview_rehabilitationplan, parent, false));
        }

        void BindViewHolder(CachingViewHolder viewHolder, RehabilitationPlan rehabilitationPlan, int position)
        {
            (viewHolder as RehabilitationPlanItemViewHolder).SetHolder(rehabilitationPlan, (e, v) => 
            { ViewModel.SelectRehabPlan(rehabilitationPlan); } );
        }

        private async void Refreshing(object sender, object e)
        {
            await ViewModel.LoadDataAsync();
            // Set only after the reload finishes, which stops the pull-to-refresh spinner.
            RefresherView.Refreshing = false;
        }

    }
}
