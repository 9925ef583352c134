/*
 * Shows the nutritional items planned for one calendar day, with a calendar for picking the day.
 * OnCreate puts the view model's date on the calendar, attaches the bindings, builds the list and
 * only then starts loading, so loading state and data changes reach the views as they arrive. The
 * bindings keep loading and empty-day visibility, the calendar's event markers and the selected
 * and focused dates in step with the view model. OnDestroy detaches every binding kept in the
 * list.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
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
using BELDEREN.Common.Droid.Widgets;
using Java.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NutritionalPlanActivity : MenuActivity, IDataContext<NutritionalPlanViewModel>
    {
        private IList<Binding> bindings;
        private ObservableRecyclerAdapter<NutritionalItem, CachingViewHolder> observableRecyclerAdapter;

        CalendarView calendar;
        RecyclerView _nutritionalRecyclerView;
        TextView _noResultsView;

        /// <summary>
        /// Resolved from the locator on each access; the activity keeps no reference of its own.
        /// </summary>
        public NutritionalPlanViewModel ViewModel => ViewModelLocator.Get<NutritionalPlanViewModel>();

        /// <summary>
        /// Looked up once and cached; it must not be read before SetContentView, or the lookup
        /// finds nothing and is tried again on the next access.
        /// </summary>
        public CalendarView Calendar => calendar ?? (calendar= FindViewById<CalendarView>(Resource.Id.calendar));
        public RecyclerView NutritionalRecyclerView => _nutritionalRecyclerView ?? (_nutritionalRecyclerView = FindViewById<RecyclerView>(Resource.Id.nutritionalRecyclerView));
        public TextView NoResultsView => _noResultsView ?? (_noResultsView = FindViewById<TextView>(Resource.Id.noResultsView));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_nutritionalplan);
            SupportActionBar.SetTitle(Resource.String.nutritional_plan);

            
            // Puts the view model's current date on the calendar before the bindings attach.
            Calendar.SelectedDate = ViewModel.SelectedDate;

            SetBindings();
            InitRecycler();
            // Runs after the bindings and list exist, so the loading indicator, empty-day text and
            // rows react to this load.
            ViewModel.LoadData();

            // Years run from one before to one after the current UTC year, so a year Y gives Y-1,
            // Y and Y+1; month names come from Java's default locale, and dates with plans come
            // from the dictionary keys, or null if none are loaded yet.
            Calendar.SetUp(new List<String> { (DateTime.UtcNow.Year - 1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString() },
                new DateFormatSymbols().GetMonths().ToList(), ViewModel.AllNutritionalPlansDictionary?.Keys.ToList());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Relies on SetBindings having filled the list in OnCreate.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }

            bindings.Clear();
        }

        void SetBindings()
        {
            // Kept in a list so OnDestroy can detach them. Two-way date bindings let a tap on the
            // calendar change the view model's selected and focused dates. Any replacement of the
            // plans dictionary redraws the calendar's event markers from its keys.
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDayHasNutritionalPlans, () => NoResultsView.Visibility).ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
                this.SetBinding(() => ViewModel.AllNutritionalPlansDictionary).WhenSourceChanges(()=> { Calendar.UpdateEvents(ViewModel.AllNutritionalPlansDictionary?.Keys.ToList(), null); }),
                this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay),
            };
        }

        void InitRecycler()
        {
            var layoutManager = new LinearLayoutManager(this, RecyclerView.Vertical, false);
            NutritionalRecyclerView.SetLayoutManager(layoutManager);
            // Built on SelectedDatePlans, so changes to that collection update the rows through
            // the adapter.
            observableRecyclerAdapter = ViewModel.SelectedDatePlans.GetRecyclerAdapter(BindViewHolder, CreateViewHolder);
            NutritionalRecyclerView.SetAdapter(observableRecyclerAdapter);
        }

        CachingViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            // Not attached to parent here; RecyclerView adds the row itself.
            return new NutritionalPlanViewHolder(LayoutInflater.Inflate(Resource.Layout.itemview_nutritionplan, parent, false));
        }

        /// <summary>
        /// The cast holds because CreateViewHolder only ever makes NutritionalPlanViewHolder.
        /// </summary>
        void BindViewHolder(CachingViewHolder viewHolder, NutritionalItem nutritionaItem, int position)
        {
            (viewHolder as NutritionalPlanViewHolder).SetHolder(nutritionaItem);
        }

    }
}
