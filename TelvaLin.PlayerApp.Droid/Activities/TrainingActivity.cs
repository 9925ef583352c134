/*
 * Shows a month calendar of training plans above a list of training items, both driven by
 * TrainingViewModel through MvvmLight bindings. OnCreate wires the list adapter and the bindings
 * first, then awaits the view model's data load, and only then builds the calendar from the loaded
 * plan dates. The lazily found views are cached in fields after their first lookup, and OnDestroy
 * detaches every binding collected in the shared list.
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
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using BELDEREN.Common.Droid.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrainingActivity : MenuActivity, IDataContext<TrainingViewModel>
    {
        public TrainingViewModel ViewModel => ViewModelLocator.Get<TrainingViewModel>();

        private IList<Binding> bindings;

        private CalendarView calendar;
        /// <summary>
        /// Looks the view up on first access and caches it, so it can only resolve after
        /// SetContentView has run.
        /// </summary>
        public CalendarView Calendar => calendar 
            ?? (calendar = FindViewById<CalendarView>(Resource.Id.trainingActivity_calendar_calendarView));

        private AndroidX.RecyclerView.Widget.RecyclerView trainingList;
        public AndroidX.RecyclerView.Widget.RecyclerView TrainingList => trainingList
            ?? (trainingList = FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.trainingActivity_trainings_recyclerView));

        private TextView noResultsLabel;
        public TextView NoResultsLabel => noResultsLabel
            ?? (noResultsLabel = FindViewById<TextView>(Resource.Id.trainingActivity_noTrainings_txt));

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TrainingActivity);

            SupportActionBar.SetTitle(Resource.String.training_title);

            TrainingList.SetLayoutManager(new LinearLayoutManager(this));
            // The adapter is built over ViewModel.TrainingList and uses the two callbacks below to
            // inflate and fill each row.
            TrainingList.SetAdapter(ViewModel.TrainingList.GetRecyclerAdapter<TrainingItem, TrainingViewHolder>(BindViewHolder, CreateViewHolder));

            // Every binding is kept here so OnDestroy can detach it.
            bindings = new List<Binding>();

            // Reactive bindings
            bindings.Add(this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue));
            // Pushes the new plan dates into the calendar whenever AllTrainingPlans changes; a
            // null dictionary passes null instead of a key list.
            bindings.Add(this.SetBinding(() => ViewModel.AllTrainingPlans).WhenSourceChanges(() =>
            {
                Calendar.UpdateEvents(ViewModel.AllTrainingPlans?.Keys.ToList());
            }));
            // TwoWay, so a date picked on the calendar also writes back into the view model, not
            // just the reverse.
            bindings.Add(this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay));
            bindings.Add(this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay));
            // Shows the empty-state label only while the list holds no items.
            bindings.Add(this.SetBinding(() => ViewModel.TrainingList.Count, () => NoResultsLabel.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfCountIsZero));

            // The bindings are attached before this await, so the loading view reflects IsLoading
            // while data is fetched.
            await ViewModel.LoadDataAsync();

            // The selectable years are built from the current UTC year Y as Y-1, Y and Y+1, and
            // the month names come from the device's default locale.
            Calendar.SetUp(new List<string>()
            {
                (DateTime.UtcNow.Year - 1).ToString(),
                DateTime.UtcNow.Year.ToString(),
                (DateTime.UtcNow.Year + 1).ToString()
            },
            new Java.Text.DateFormatSymbols().GetMonths().ToList(),
            ViewModel.AllTrainingPlans?.Keys.ToList());

            // Unlike the change callback above, this call also passes EnabledDates.
            Calendar.UpdateEvents(ViewModel.AllTrainingPlans?.Keys.ToList(), ViewModel.EnabledDates);
        }

        private TrainingViewHolder CreateViewHolder(ViewGroup parent, int type)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListItem_Training, parent, false);

            return new TrainingViewHolder(view);
        }

        private void BindViewHolder(TrainingViewHolder viewHolder, TrainingItem item, int position)
        {
            viewHolder.SetHolder(item);
            // Tapping a row asks the view model to open that row's item.
            viewHolder.SetClick(viewHolder.ItemView, (e,v) => ViewModel.GoToTrainingView(item));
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
    }
}
