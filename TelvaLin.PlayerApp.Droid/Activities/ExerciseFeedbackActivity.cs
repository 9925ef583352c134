/*
 * Shows a daily training feedback form made of a calendar, a done switch, a difficulty slider, a
 * duration field and a send button. OnCreate sets the layout and toolbar, hooks the button to the
 * view model's command and waits for the async load. Only after that load does it bind the widgets
 * to the view model, fill the calendar's years and months, and mark the enabled dates. While the
 * record can't be submitted, the editable fields are locked. The switch's change handler lives
 * from OnStart to OnStop, and the bindings are detached in OnDestroy.
 */
using System.Collections.Generic;
using Android.Icu.Text;
using Android.OS;
using Android.Widget;
using Android.Views;
using System.Linq;
using System;
using BELDEREN.Common.Core;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Widgets;
using BELDEREN.Common.Droid.Converters;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.TextField;
using BELDEREN.Common.Core.Interfaces;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    [Android.App.Activity(Theme = "@style/common.theme.base.fullscreen",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ExerciseFeedbackActivity : BaseActivity, IDataContext<ExerciseFeedbackViewModel>
    {
        /// <summary>
        /// The view model is fetched from the locator on every access instead of being kept in a
        /// field.
        /// </summary>
        public ExerciseFeedbackViewModel ViewModel => ViewModelLocator.Get<ExerciseFeedbackViewModel>();

        /// <summary>
        /// SetBindings replaces this list wholesale rather than adding to it.
        /// </summary>
        IList<Binding> bindings = new List<Binding>();
        CalendarView calendarView;
        Switch trainingDoneSwitch;
        SliderWithUiAndTextFeedback difficultySlider;
        TextInputEditText trainingDurationEditText;
        Button sendFeedbackButton;

        /// <summary>
        /// Each widget property looks up its view on first access and caches it in the matching
        /// field. A null result is not cached, so the lookup runs again on the next access.
        /// </summary>
        public CalendarView CalendarView => calendarView ?? (calendarView = FindViewById<CalendarView>(Resource.Id.exerciseFeedbackActivityCalendarView));
        public Switch TrainingDoneSwitch => trainingDoneSwitch ?? (trainingDoneSwitch = FindViewById<Switch>(Resource.Id.exerciseFeedbackActivityTrainingDoneSwitch));
        public SliderWithUiAndTextFeedback DifficultySlider => difficultySlider ?? (difficultySlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.exerciseFeedbackActivityDificultySlider));
        public TextInputEditText TrainingDurationEditText => trainingDurationEditText ?? (trainingDurationEditText = FindViewById<TextInputEditText>(Resource.Id.exerciseFeedbackActivityTrainingDurationEditText));
        public Button SendFeedbackButton => sendFeedbackButton ?? (sendFeedbackButton = FindViewById<Button>(Resource.Id.exerciseFeedbackActivitySendFeedbackButton));

        /// <summary>
        /// Because this is async void, everything after the await runs once LoadDataAsync finishes.
        /// Until then the widgets show their layout defaults and have no bindings.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.exercise_feedback_activity);

            SupportActionBar.Title = GetString(Resource.String.MY_TRAININGS_PLANS_FOR_THE_DAY);
            AppBarLayout.Visibility = ViewStates.Visible;

            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            ViewModel.LoadData();
            // The button is wired to the command before the await, so it is hooked up even while
            // loading is still pending.
            SendFeedbackButton.SetCommand(ViewModel.CreateOrUpdateRecord);

            await ViewModel.LoadDataAsync();

            SetBindings();

            CalendarView.SelectedDate = ViewModel.SelectedDate;

            // The year list covers the previous, current and next UTC year, so a current year N
            // gives "N-1", "N", "N+1". Month names come from ICU's symbols for the default locale.
            CalendarView.SetUp(
                new List<string>() { ((DateTime.UtcNow.Year - 1).ToString()), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString() },
                new DateFormatSymbols().GetMonths().ToList(), null
            );

            // The same EnabledDates collection is passed as both arguments.
            CalendarView.UpdateEvents(ViewModel.EnabledDates, ViewModel.EnabledDates);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Subscribing here and unsubscribing in OnStop keeps the handler to the visible period
            // and stops it from being attached twice on restart.
            TrainingDoneSwitch.CheckedChange += OnSwitchValueChanged;
        }

        protected override void OnStop()
        {
            base.OnStop();
            TrainingDoneSwitch.CheckedChange -= OnSwitchValueChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Destroyed while LoadDataAsync is still pending, the list is still the empty one.
            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();

            SendFeedbackButton.Dispose();
        }

        /// <summary>
        /// Every menu item is reported as handled. Only the Home/up item runs BackCommand.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ViewModel.BackCommand.Execute(null);
            }

            return true;
        }

        void SetBindings()
        {
            // Each Binding is kept in the list so that OnDestroy can detach it.
            bindings = new List<Binding>()
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility).ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDate, () => CalendarView.SelectedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, () => CalendarView.FocusedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.IsTrainingDone, () => TrainingDoneSwitch.Checked, BindingMode.TwoWay).WhenSourceChanges(() =>
                {
                    // This refreshes the label when the view model changes the value.
                    // OnSwitchValueChanged covers the case where the user toggles the switch.
                    SetSwitchText();
                }),
                this.SetBinding(() => ViewModel.DifficultyLevelId, () => DifficultySlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Duration, () => TrainingDurationEditText.Text, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.CanSubmitRecord).WhenSourceChanges(() =>
                {
                    EnableDisableFields(ViewModel.CanSubmitRecord);
                })
            };
        }


        void EnableDisableFields(bool enabled)
        {
            TrainingDoneSwitch.Enabled = enabled;
            DifficultySlider.Enabled = enabled;
            TrainingDurationEditText.Enabled = enabled;
            // The button is set to Gone rather than disabled, so it also gives up its layout
            // space.
            SendFeedbackButton.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
        }

        private void OnSwitchValueChanged(object sender, EventArgs e)
        {
            SetSwitchText();
        }

        void SetSwitchText()
        {
            // The checked state is read through the cached field, not through the lazy property.
            var text = trainingDoneSwitch.Checked ? GetString(Resource.String.TRAINING_DONE_STATUS_1) : GetString(Resource.String.TRAINING_DONE_STATUS_0);
            TrainingDoneSwitch.Text = text;
        }
    }
}
