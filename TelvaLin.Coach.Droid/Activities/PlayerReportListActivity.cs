/*
 * Lists the physical reports of one player in a vertical RecyclerView, backed by the
 * PlayerReportListViewModel resolved from ViewModelLocator. OnCreate shows the app bar with an up
 * arrow and runs the synchronous LoadData, so PlayerName is ready for the title. It then binds the
 * loading indicator and attaches an adapter over ReportList. OnResume awaits LoadDataAsync each
 * time the screen comes to the foreground. Tapping a row asks the view model to open that report,
 * and the up arrow runs BackCommand.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using TelvaLin.Coach.Core.ViewModel;
using TelvaLin.Coach.Droid.ViewHolders;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using AndroidX.RecyclerView.Widget;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/common.theme.base.fullscreen")]
    public class PlayerReportListActivity : BaseActivity, IDataContext<PlayerReportListViewModel>
    {
        public PlayerReportListViewModel ViewModel => ViewModelLocator.Get<PlayerReportListViewModel>();

        /// <summary>
        /// Filled by SetBindings so that OnDestroy can detach each binding.
        /// </summary>
        List<GalaSoft.MvvmLight.Helpers.Binding> bindings;

        RecyclerView teams_medical_recyclerview;
        /// <summary>
        /// Found on first access and cached once the lookup returns a view.
        /// </summary>
        public RecyclerView TeamsMedicalRecyclerview => teams_medical_recyclerview ?? (teams_medical_recyclerview = FindViewById<RecyclerView>(Resource.Id.teams_medical_recyclerview));


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TeamsPhysicalPage);

            // The fullscreen theme is used here, so the app bar is made visible explicitly before
            // the action bar is configured.
            AppBarLayout.Visibility = ViewStates.Visible;
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            // Must run before the title line, which reads PlayerName.
            ViewModel.LoadData();
            SupportActionBar.Title = string.Format(GetString(Resource.String.team_reports_for_player_screen_title_x), ViewModel.PlayerName);

            SetBindings();

            InitRecycler();
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // Android calls OnResume after OnCreate on first display too, so the data is loaded
            // again asynchronously after the synchronous LoadData.
            await ViewModel.LoadDataAsync();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var binding in bindings)
                binding.Detach();

            bindings.Clear();
        }

        void SetBindings()
        {
            // Only the loading indicator is bound here. The list follows ReportList through its
            // adapter.
            bindings = new List<GalaSoft.MvvmLight.Helpers.Binding>
            {
                 this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue)
            };
        }

        private void InitRecycler()
        {
            TeamsMedicalRecyclerview.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));

            // BindViewHolder and CreateViewHolder are the callbacks the adapter uses for each row.
            var adapter = ViewModel.ReportList.GetRecyclerAdapter(BindViewHolder, CreateViewHolder);

            TeamsMedicalRecyclerview.SetAdapter(adapter);
        }

        private CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself.
            var itemView = this.LayoutInflater.Inflate(Resource.Layout.PlayerAnnualMedicalHolder, parent, false);

            return new PlayerReportViewHolder(itemView);
        }

        /// <summary>
        /// Each bind makes a click handler that captures this row's report and ignores its own two
        /// arguments. A holder that is not a PlayerReportViewHolder is skipped by the safe cast.
        /// </summary>
        private void BindViewHolder(CachingViewHolder viewHolder, TelvaLin.Coach.Data.Domain.PhysicalPlayerReport internalReport, int position)
        {
            (viewHolder as PlayerReportViewHolder)?.SetHolder(this, internalReport, (e, v) => ViewModel.GoToInternalReportDetails(internalReport));
        }

        /// <summary>
        /// Checks the specific menu item selected
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only the Home arrow triggers an action. The method returns true for every item, so
            // any other item is reported as handled without reaching the base class.
            if (item.ItemId == Android.Resource.Id.Home) // Back Arrow
                ViewModel.BackCommand.Execute(null);

            return true;
        }
    }
}
