/*
 * Shows a portrait screen listing teams from a MedicalSquadViewModel, which is read from
 * ViewModelLocator on every access. OnCreate inflates the layout, binds the team count and the
 * loading flag to the visibility of the empty message, the list and the loading view, attaches a
 * recycler adapter over the view model's team collection, then starts the data load. Each row is
 * an ItemMedicalViewHolder; binding the second-to-last row asks for more teams, and expanding a
 * row opens that team's detail view. Bindings are kept so OnDestroy can detach them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Decorators;
using BELDEREN.Common.Droid.Utils;
using static Android.Views.View;


namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews" , ScreenOrientation = ScreenOrientation.Portrait)]
    public class MedicalSquadActivity : BELDEREN.Common.Droid.Activities.MenuActivity, BELDEREN.Common.Core.Interfaces.IDataContext<MedicalSquadViewModel>
    {
        RecyclerView teamsRecyclerView;
        /// <summary>
        /// Looks the view up once and caches it, so it only works after SetContentView has run in
        /// OnCreate.
        /// </summary>
        public RecyclerView TeamsRecyclerView =>
            teamsRecyclerView ?? (teamsRecyclerView = FindViewById<RecyclerView>(Resource.Id.teams_recycler));

        TextView noTeamsTextView;
        public TextView NoTeamsTextView =>
            noTeamsTextView ?? (noTeamsTextView = FindViewById<TextView>(Resource.Id.noTeams));

        /// <summary>
        /// Null until OnCreate fills it; OnDestroy detaches every entry and then clears the list.
        /// </summary>
        IList<Binding> bindings;

        public MedicalSquadViewModel ViewModel => ViewModelLocator.Get<MedicalSquadViewModel>();

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_medicalsquad);
            SupportActionBar.SetTitle(Resource.String.medicalsquad_extra_controller);


            // The empty message and the list follow the same count through different converters,
            // so both update together whenever the collection size changes.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.TeamListItems.Count , () => NoTeamsTextView.Visibility ).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero),
                this.SetBinding(() => ViewModel.TeamListItems.Count , () => TeamsRecyclerView.Visibility ).ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsBiggerThanZero),
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
            };

            // The adapter reads straight from the view model's collection and uses the two local
            // callbacks below to create and fill rows.
            TeamsRecyclerView.SetAdapter(ViewModel.TeamListItems.GetRecyclerAdapter<TeamListItem, CachingViewHolder>(BindViewHolder, CreateViewHolder));
            TeamsRecyclerView.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
            TeamsRecyclerView.AddItemDecoration(new SimpleSpacingRecyclerViewDecorator((int)Resources.GetDimension(Resource.Dimension.normal_spacing)));


            // The load starts only after the adapter is attached, so loaded teams reach the list
            // through the adapter.
            await ViewModel.LoadDataAsync();

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        /// <summary>
        /// attachToRoot is false because the RecyclerView adds the row to its parent itself.
        /// </summary>
        CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType) =>
            new ItemMedicalViewHolder(
                LayoutInflater
                   .From(parent.Context)
                   .Inflate(Resource.Layout.item_medical, parent, attachToRoot: false)
            );

        async void BindViewHolder(CachingViewHolder holder, TeamListItem item, int position)
        {
            // The holder is filled before the extra teams are asked for, so the row shows its team
            // at once and a holder recycled during the request is not filled again afterwards.
            (holder as ItemMedicalViewHolder).Update(item, OnExpand);
            // With 20 teams, binding position 18 asks for more teams, and so does any later bind
            // of that position.
            if (position == ViewModel.TeamListItems.Count - 2)
            {
                await ViewModel.LoadExtraTeamsIfPossibleAsync();
            }

            // The local function captures this call's item, so each row's expand action opens the
            // team that row was filled with.
            void OnExpand(object s, EventArgs e)
            {
                ViewModel.NavigateToMedicalSquadDetailView(item);
            }


        }


    }
}
