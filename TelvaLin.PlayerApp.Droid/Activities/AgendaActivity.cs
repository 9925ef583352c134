/*
 * Shows an agenda screen: a calendar whose marked days are the keys of the view model's event
 * dictionary, and a list of the events on the selected day. OnCreate sets the layout, seeds the
 * calendar date, creates the bindings and the list adapter, then waits for the first load before
 * setting up the calendar. The bindings keep the calendar's selected and focused dates in step
 * with the view model in both directions and switch the loading and no-results views. OnDestroy
 * detaches every binding.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using Java.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AgendaActivity : MenuActivity, IDataContext<AgendaViewModel>
    {
        /// <summary>
        /// Created by SetBindings during OnCreate; OnDestroy detaches and clears every entry.
        /// </summary>
        IList<Binding> bindings;
        public AgendaViewModel ViewModel => ViewModelLocator.Get<AgendaViewModel>();

        private CalendarView calendar;
        private RecyclerView agendaRecyclerView;
        private Android.Widget.TextView noResultsView;

        /// <summary>
        /// As an async void override, OnCreate hands control back to Android at the await, so the
        /// calendar setup below runs only after LoadDataAsync finishes.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.agenda);
            SupportActionBar.SetTitle(Resource.String.menu_agenda);
            // Seeded before the two-way binding is set, so the calendar starts on the view model's
            // date rather than pushing its own default back.
            Calendar.SelectedDate = ViewModel.SelectedDate;
            // SetBindings creates the list that OnDestroy later iterates, so it runs before
            // anything that can be awaited.
            SetBindings();
            InitRecycler();
            await ViewModel.LoadDataAsync();
            // SetUp waits for the first load so event days can be marked; the year range is last,
            // current and next year in UTC, e.g. 2023, 2024, 2025 for 2024.
            Calendar.SetUp(
                new List<string> { (DateTime.UtcNow.Year - 1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString() },
                new DateFormatSymbols().GetMonths().ToList(),
                ViewModel.AllEventsDictionary?.Keys.ToList());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching stops the view model, which is resolved from the locator and is not owned
            // by this activity, from updating this activity's views after it is gone.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }

        private void SetBindings()
        {
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () =>
                       LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDayHasEvents, () => NoResultsView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
                this.SetBinding(() => ViewModel.AllEventsDictionary)
                .WhenSourceChanges(()=>
                {
                    // Called on every replacement of the dictionary; a null dictionary passes a
                    // null key list.
                    Calendar.UpdateEvents(ViewModel.AllEventsDictionary?.Keys.ToList(), null); 
                }),
                this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate).TwoWay(),
                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate).TwoWay()
            };
        }

        private void InitRecycler()
        {
            var manager = new LinearLayoutManager(this);
            AgendaRecyclerView.SetLayoutManager(manager);
            // The adapter tracks the view model's collection of the selected day's events.
            var adapter = ViewModel.SelectedDateEvents.GetRecyclerAdapter(BindViewHolder, CreateViewHolder);
            AgendaRecyclerView.SetAdapter(adapter);
        }

        private CachingViewHolder CreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            // Inflating with the parent but attachToRoot false gives the item the RecyclerView's
            // layout params without adding it; the RecyclerView attaches it itself.
            return new AgendaViewHolder(LayoutInflater.Inflate(Resource.Layout.agenda_day_item, parent, false));
        }

        private void BindViewHolder(CachingViewHolder viewHolder, CalendarEvent eventItem, int position)
        {
            (viewHolder as AgendaViewHolder).SetHolder(eventItem);
        }

        /// <summary>
        /// Cached lazy lookup; only valid after SetContentView.
        /// </summary>
        public CalendarView Calendar => calendar ?? (calendar = FindViewById<CalendarView>(Resource.Id.calendar));

        /// <summary>
        /// Same cached lookup as Calendar; it is valid only after SetContentView.
        /// </summary>
        public RecyclerView AgendaRecyclerView => agendaRecyclerView ?? (agendaRecyclerView = FindViewById<RecyclerView>(Resource.Id.agendaRecycler));
        public Android.Widget.TextView NoResultsView => noResultsView ?? (noResultsView = FindViewById<Android.Widget.TextView>(Resource.Id.noResultsMessage));

    }
}
