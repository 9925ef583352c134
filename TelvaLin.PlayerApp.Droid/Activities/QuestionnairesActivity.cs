/*
 * Shows a calendar and, below it, the questionnaires for the chosen day. The calendar's selected
 * date is seeded from the view model before the bindings are attached; after that, two-way
 * bindings keep the calendar's selected and focused dates in step with the view model. The
 * recycler lists the view model's questionnaires for the selected date. Once the async load
 * finishes, the calendar is given its year range, month names and the days that have
 * questionnaires. Every binding made here is detached when the activity is destroyed.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using TelvaLin.PlayerApp.Data.Domain;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Utils;
using Google.Android.Material.Tabs;
using System.Collections.Generic;
using System.Linq;
using BELDEREN.Common.Core.ViewModel;
using BELDEREN.Common.Droid.Widgets;
using System;
using Java.Text;
using AndroidX.RecyclerView.Widget;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class QuestionnairesActivity : MenuActivity, IDataContext<QuestionnairesViewModel>
    {
        /// <summary>
        /// Filled by SetBindings and emptied in OnDestroy, so it must be filled before the activity
        /// is destroyed.
        /// </summary>
        IList<Binding> bindings;

        public QuestionnairesViewModel ViewModel => ViewModelLocator.Get<QuestionnairesViewModel>();
        CalendarView calendar;
        RecyclerView questionnairesRecyclerView;
        Android.Widget.TextView noResultsView;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.accivity_loaded_data);
            SupportActionBar.SetTitle(Resource.String.questionnaires_title);
            // Set before SetBindings so the calendar already shows the view model's date when the
            // two-way binding attaches.
            Calendar.SelectedDate = ViewModel.SelectedDate;
            SetBindings();
            InitRecycler();
            // Android gets control back here, so the calendar set-up below runs only after loading
            // completes.
            await ViewModel.LoadDataAsync();
            // The year list is the previous, current and next UTC year as strings, so year Y gives
            // Y-1, Y, Y+1. Month names come from the device locale, and the dictionary keys become
            // the calendar's event days, or null if nothing loaded.
            Calendar.SetUp(new List<string>() { (DateTime.UtcNow.Year-1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString()}, new DateFormatSymbols().GetMonths().ToList(), ViewModel.AllQuestionnariesDictionary?.Keys.ToList());
        }

        protected override async void OnResume()
        {
            base.OnResume();
            // Refreshes the selected day's data each time the activity comes back to the
            // foreground.
            await ViewModel.UpdateSelectedDay();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching stops the view model from updating views of an activity that is already
            // destroyed.
            foreach (var item in bindings)
            {
                item.Detach();
            }
            bindings.Clear();
        }

        void SetBindings()
        {
            // Each binding is kept in the list so OnDestroy can detach it.
            bindings = new List<Binding>{
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDayHasQuestionnaires, () => NoResultsView.Visibility)
                .ConvertSourceToTarget(VisibilityConverter.HideIfTrue),
                this.SetBinding(() => ViewModel.AllQuestionnariesDictionary)
                .WhenSourceChanges(() =>
                {
                    // Repeats the event update from OnCreate whenever the dictionary is replaced
                    // later.
                    Calendar.UpdateEvents(ViewModel.AllQuestionnariesDictionary?.Keys.ToList());
                }),
                this.SetBinding(() => ViewModel.SelectedDate, ()=> Calendar.SelectedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, ()=> Calendar.FocusedDate, BindingMode.TwoWay)
            };
        }

        void InitRecycler()
        {
            // The list is vertical, and false means it is not reversed.
            LinearLayoutManager layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
            QuestionnairesRecyclerView.SetLayoutManager(layoutManager);
            // The adapter is built over the view model's collection for the selected date, with
            // the two methods below as its create and bind steps.
            var adapter = ViewModel.SelectedDateQuestionnaries.GetRecyclerAdapter(
              BindViewHolder,
              CreateViewHolder
          );

            QuestionnairesRecyclerView.SetAdapter(adapter);
        }

        QuestionnaireViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            return new QuestionnaireViewHolder(LayoutInflater.Inflate(Resource.Layout.item_questionnaire, parent, false));
        }

        void BindViewHolder(QuestionnaireViewHolder viewHolder, FeedbackQuestionnaireSummary questionnaire, int position)
        {
            // Each row gets its summary and the shared select command from the view model.
            viewHolder.SetHolder(questionnaire, ViewModel.SelectQuestionnaireCommand);
        }

        /// <summary>
        /// This and the views below are looked up once and then cached, so they must not be read
        /// before SetContentView.
        /// </summary>
        public CalendarView Calendar => calendar ??= FindViewById<CalendarView>(Resource.Id.calendarView);
        public RecyclerView QuestionnairesRecyclerView => questionnairesRecyclerView ??= FindViewById<RecyclerView>(Resource.Id.questionnairesRecyclerView);
        public Android.Widget.TextView NoResultsView => noResultsView ??= FindViewById<Android.Widget.TextView>(Resource.Id.noResultsView);
    }
}
