/*
 * Shows a player's medical prescriptions as a calendar with a list of the selected day's
 * prescriptions underneath. OnCreate sets the layout, seeds the calendar's date from the view
 * model, wires the bindings and the list adapter, asks the view model to load, and then configures
 * the calendar. From then on the bindings drive the screen: loading and empty states, event
 * markers when the prescriptions dictionary changes, and the selected and focused dates kept in
 * step both ways. The list adapter follows the view model's SelectedDatePrescriptions collection.
 * OnDestroy detaches every binding created in SetBindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MedicalPrescriptionActivity : MenuActivity, IDataContext<MedicalPrescriptionViewModel>
    {
        public MedicalPrescriptionViewModel ViewModel => ViewModelLocator.Get<MedicalPrescriptionViewModel>();
        
        /// <summary>
        /// Looked up on first access and cached, so it must not be read before SetContentView; a
        /// lookup made before the layout exists would return null.
        /// </summary>
        public CalendarView Calendar => calendar ?? (calendar = FindViewById<CalendarView>(Resource.Id.calendar));
        private CalendarView calendar;
        
        public RecyclerView RecyclerView => recyclerView ?? (recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView));
        private RecyclerView recyclerView;

        public TextView NoResultsView => noResultsView ?? (noResultsView = FindViewById<TextView>(Resource.Id.no_results_view));
	    private TextView noResultsView;
        
        /// <summary>
        /// Kept in a field so OnDestroy can detach the same bindings that SetBindings created;
        /// OnDestroy expects this list to exist.
        /// </summary>
        private IList<GalaSoft.MvvmLight.Helpers.Binding> bindings;
        
        private ObservableRecyclerAdapter <Prescription, CachingViewHolder> observableRecyclerAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must come before any of the lazily looked-up view properties below are read.
            SetContentView(Resource.Layout.prescriptions_screen);
            
            SupportActionBar.SetTitle(Resource.String.title_medical);
            // Set before SetBindings so the calendar already holds the view model's date when the
            // two-way SelectedDate binding is created.
            Calendar.SelectedDate = ViewModel.SelectedDate;
            SetBindings();
            InitRecycler();

            ViewModel.LoadData();
            
            // Years are the current UTC year and its neighbours; for a UTC year Y the list is Y-1,
            // Y and Y+1 as strings. Month names come from Java's DateFormatSymbols for the default
            // locale, and event days are the dictionary keys, or null when the dictionary is null.
            Calendar.SetUp(new List<string>{(DateTime.UtcNow.Year - 1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString()},
                new Java.Text.DateFormatSymbols().GetMonths().ToList(),
                ViewModel.AllPrescriptionsDictionary?.Keys.ToList());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // Each binding is detached so the view model no longer pushes changes into this
            // activity's views after it is destroyed.
            foreach (var item in bindings)
            {
                item.Detach();
            }
            
            bindings.Clear();
        }
        
        void SetBindings()
        {
            bindings = new List<GalaSoft.MvvmLight.Helpers.Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDayHasPrescriptions, () => NoResultsView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
                this.SetBinding(() => ViewModel.AllPrescriptionsDictionary).WhenSourceChanges(() =>
                {
                    // Only the event days are refreshed; the year and month lists given in
                    // OnCreate stay as they were.
                    Calendar.UpdateEvents(ViewModel.AllPrescriptionsDictionary?.Keys.ToList(), null);
                }),
	            this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
            };
        }
        
        void InitRecycler()
        {
            var layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
            RecyclerView.SetLayoutManager(layoutManager);
            // The adapter follows the view model's observable collection, so changes to that
            // collection reach the list without further calls from here.
            observableRecyclerAdapter = ViewModel.SelectedDatePrescriptions.GetRecyclerAdapter(BindViewHolder, CreateViewHolder);
            RecyclerView.SetAdapter(observableRecyclerAdapter);
        }

        CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing false gives the card layout parameters from the parent without attaching it;
            // the RecyclerView attaches the view itself.
            var view = LayoutInflater.Inflate(Resource.Layout.medical_card, parent, false);
            return new MedicalPrescriptionItemViewHolder(view);
        }

        void BindViewHolder(CachingViewHolder viewHolder, Prescription prescriptionItem, int position)
        {
            (viewHolder as MedicalPrescriptionItemViewHolder).SetHolder(prescriptionItem);
        }
    }
}
