/*
 * Shows a calendar above a vertical list of the events for the selected day, with both driven by
 * the AgendaViewModel resolved from ViewModelLocator. OnCreate inflates the layout, copies the
 * view model's selected date into the calendar, attaches the bindings, wires the list adapter to
 * SelectedDateEvents, sets up the calendar's year and month choices, and only then awaits the data
 * load. The bindings keep the loading indicator, the empty-state text, the calendar's event
 * markers and the selected and focused dates in step with the view model. OnDestroy detaches every
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using TelvaLin.Coach.Core.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Adapters;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using AndroidX.RecyclerView.Widget;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.Coach.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AgendaActivity : MenuActivity, IDataContext<AgendaViewModel>
    {
        /// <summary>
        /// Resolved through ViewModelLocator on every access, because the property keeps no field
        /// of its own.
        /// </summary>
        public AgendaViewModel ViewModel => ViewModelLocator.Get<AgendaViewModel>();

        /// <summary>
        /// Holds each binding made in SetBindings so that OnDestroy can detach them. It stays null
        /// until OnCreate calls SetBindings.
        /// </summary>
        IList<GalaSoft.MvvmLight.Helpers.Binding> bindings;

        CalendarView calendar;
        /// <summary>
        /// Looks up the view on first access and caches it. A null result is not cached, so the
        /// lookup runs again on the next access.
        /// </summary>
        public CalendarView Calendar => calendar ?? (calendar = FindViewById<CalendarView>(Resource.Id.agenda_calendar_main_view_calendar));

        RecyclerView agendaRecyclerView;
        public RecyclerView AgendaRecyclerView => agendaRecyclerView ?? (agendaRecyclerView = FindViewById<RecyclerView>(Resource.Id.agenda_recyclerview));

        TextView noResultsView;
        public TextView NoResultsView => noResultsView ?? (noResultsView = FindViewById<TextView>(Resource.Id.no_results));


        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HomePage);

            SupportActionBar.SetTitle(Resource.String.title_activity_toolbar_bottom_bar_matches);
            // Copies the date across before the two-way SelectedDate binding is attached.
            Calendar.SelectedDate = ViewModel.SelectedDate;

            SetBindings();

            InitRecycler();

            // Set up the calendar using the available years, and the available months
            var years = new List<string>() { (DateTime.UtcNow.Year - 1).ToString()
                                           , DateTime.UtcNow.Year.ToString()
                                           , (DateTime.UtcNow.Year + 1).ToString() };
            var months = new Java.Text.DateFormatSymbols().GetMonths().ToList();
            // The years are the UTC year before, the current one and the one after, so for year Y
            // the list is Y-1, Y, Y+1. Only the dictionary keys are passed as event dates. If the
            // dictionary is still null, null is passed, and the AllEventsDictionary binding
            // refreshes the markers once it changes.
            Calendar.SetUp(years, months, ViewModel.AllEventsDictionary?.Keys.ToList());

            // Runs after the bindings and adapter exist, so the loading state and the refreshed
            // collections reach the views.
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
            bindings = new List<GalaSoft.MvvmLight.Helpers.Binding>
            {
                 this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                     .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),

                 this.SetBinding(() => ViewModel.SelectedDayHasEvents, () => NoResultsView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.HideIfTrue),

                this.SetBinding(() => ViewModel.AllEventsDictionary).WhenSourceChanges(() => {
                    // Sends only the dictionary keys to the calendar as the dates to mark. The
                    // second argument is null.
                    Calendar.UpdateEvents(ViewModel.AllEventsDictionary?.Keys.ToList(), null);
                }),

                //Bind the SelectedDate property on the viewmodel to the SelectedDate property on the Calendar control.  
                //We need to use Mode2Way for this binding as we want to be able to change both values from either control
                this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay),

                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay),
            };
        }

        private void InitRecycler()
        {
            var linearLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);

            AgendaRecyclerView.SetLayoutManager(linearLayoutManager);

            // The adapter reads SelectedDateEvents, so the list shows whatever that collection
            // holds for the current day. It calls CreateViewHolder for new rows and BindViewHolder
            // to fill them.
            var adapter = ViewModel.SelectedDateEvents.GetRecyclerAdapter(BindViewHolder, CreateViewHolder);

            AgendaRecyclerView.SetAdapter(adapter);
        }

        private CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row view itself.
            var itemView = LayoutInflater.Inflate(Resource.Layout.AgendaHolder, parent, false);

            return new TelvaLin.Coach.Droid.ViewHolders.AgendaViewHolder(itemView);
        }

        /// <summary>
        /// The safe cast leaves any holder that is not an AgendaViewHolder unbound.
        /// </summary>
        void BindViewHolder(CachingViewHolder viewHolder, BELDEREN.Common.Core.Data.Domain.CalendarEvent eventItem, int position)
        {
            (viewHolder as TelvaLin.Coach.Droid.ViewHolders.AgendaViewHolder)?.SetHolder(eventItem);
        }
    }
}
