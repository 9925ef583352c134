/*
 * The form is set up in OnCreate in a fixed order: the calendar takes the view model's day, the
 * view model loads, the bindings attach, the area list gets its adapter and the save button its
 * command. After that, OnCreate awaits the asynchronous load and only then builds the calendar's
 * years and months and marks its days. Bindings keep the view model and the views in step, most of
 * them both ways. Two of them run code on change: one re-marks the calendar and one turns the
 * inputs on or off. OnDestroy unloads the view model and detaches every binding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Flexbox;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.Activities;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.Widgets;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.TextField;
using Java.Text;
using TelvaLin.PlayerApp.Droid.ViewHolders;
using TelvaLin.PlayerApp.ViewModels.ViewModel;
using CalendarView = BELDEREN.Common.Droid.Widgets.CalendarView;

namespace TelvaLin.PlayerApp.Droid.Activities
{
    /// <summary>
    /// The player's daily well-being form. WellBeingViewModel holds the chosen day, the times, the
    /// answers, the temperature and the body pain map; this screen lays them out and binds them,
    /// and shows them read-only when the day cannot take a record.
    /// </summary>
    [Activity(Theme = "@style/common.theme.base.bottombarviews", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class WellBeingActivity : MenuActivity, IDataContext<WellBeingViewModel>
    {
        #region Variables
        /// <summary>
        /// SetBindings fills this list during OnCreate. OnDestroy detaches each entry and then
        /// empties it, so the views stop following the view model.
        /// </summary>
        private IList<Binding> bindings;

        private CalendarView calendar;
        private TextInputEditText bedTimeEditText;
        private TextInputEditText wakeUpTimeEditText;
        private SliderWithUiAndTextFeedback sleepQualitySlider;
        private SliderWithUiAndTextFeedback readinessToTrainSlider;
        private SliderWithUiAndTextFeedback sorenessSlider;
        private SliderWithUiAndTextFeedback stressSlider;
        private SliderWithUiAndTextFeedback moodSlider;
        private SliderWithUiAndTextFeedback urineColorSlider;
        private TextInputEditText temperatureEditText;
        private InjuriesView injuriesView;
        private RecyclerView injuredAreasList;
        private View painBlockView;
        private Button saveButton;
        #endregion

        #region Properties
        /// <summary>
        /// Every access asks the locator, and the binding lambdas read the view model through this
        /// property.
        /// </summary>
        public WellBeingViewModel ViewModel => ViewModelLocator.Get<WellBeingViewModel>();

        /// <summary>
        /// Each view is looked up on first read and kept. Only a found view is stored, so a read
        /// before SetContentView gets null and the next read looks again.
        /// </summary>
        public CalendarView Calendar => calendar ?? (calendar = FindViewById<CalendarView>(Resource.Id.player_wellbeing_calendar));
        public TextInputEditText BedTimeEditText => bedTimeEditText ?? (bedTimeEditText = FindViewById<TextInputEditText>(Resource.Id.player_wellbeing_bed_time));
        public TextInputEditText WakeUpTimeEditText => wakeUpTimeEditText ?? (wakeUpTimeEditText = FindViewById<TextInputEditText>(Resource.Id.player_wellbeing_wake_up_time));
        public SliderWithUiAndTextFeedback SleepQualitySlider => sleepQualitySlider ?? (sleepQualitySlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_sleep_quality));
        public SliderWithUiAndTextFeedback ReadinessToTrainSlider => readinessToTrainSlider ?? (readinessToTrainSlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_readiness_to_train));
        public SliderWithUiAndTextFeedback SorenessSlider => sorenessSlider ?? (sorenessSlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_soreness));
        public SliderWithUiAndTextFeedback StressSlider => stressSlider ?? (stressSlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_stress));
        public SliderWithUiAndTextFeedback MoodSlider => moodSlider ?? (moodSlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_mood));
        public SliderWithUiAndTextFeedback UrineColorSlider => urineColorSlider ?? (urineColorSlider = FindViewById<SliderWithUiAndTextFeedback>(Resource.Id.player_wellbeing_urine_color));
        public TextInputEditText TemperatureEditText => temperatureEditText ?? (temperatureEditText = FindViewById<TextInputEditText>(Resource.Id.player_wellbeing_temperature));
        public InjuriesView InjuriesView => injuriesView ?? (injuriesView = FindViewById<InjuriesView>(Resource.Id.player_wellbeing_injuries));
        public RecyclerView InjuredAreasList => injuredAreasList ?? (injuredAreasList = FindViewById<RecyclerView>(Resource.Id.player_wellbeing_injured_areas));
        public View PainBlockView => painBlockView ?? (painBlockView = FindViewById<View>(Resource.Id.player_wellbeing_pain_block));
        public Button SaveButton => saveButton ?? (saveButton = FindViewById<Button>(Resource.Id.player_wellbeing_save));
        #endregion

        #region Lifecycle
        /// <summary>
        /// This is async void, so the steps before the await run while the activity is being
        /// created. The calendar set-up after it runs only once LoadDataAsync finishes, and an
        /// exception from the load reaches no caller.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_player_wellbeing);
            SupportActionBar.SetTitle(Resource.String.player_wellbeing_title);

            // The calendar gets the view model's day before the two-way bindings attach.
            Calendar.SelectedDate = ViewModel.SelectedDate;
            // Paired with Unload in OnDestroy: marking or removing an area refreshes the area list.
            ViewModel.Load();
            SetBindings();
            InitInjuredAreas();
            SaveButton.SetCommand(ViewModel.CreateOrUpdateRecord);

            // The bindings are already attached at this point, so values the load changes reach
            // the form through them.
            await ViewModel.LoadDataAsync();

            // Days with a record are marked; only the days the view model enables can be chosen.
            Calendar.SetUp(new List<string>() { (DateTime.UtcNow.Year - 1).ToString(), DateTime.UtcNow.Year.ToString(), (DateTime.UtcNow.Year + 1).ToString() },
                new DateFormatSymbols().GetMonths().ToList(), ViewModel.AllWellBeingsDictionary?.Keys.ToList());
            // SetUp above offers three years: the current UTC year and the years on each side of
            // it. Its month names come from the default locale's DateFormatSymbols. This call then
            // marks the recorded days and limits the choice to EnabledDates. If the dictionary is
            // null, both lists passed here are null.
            Calendar.UpdateEvents(ViewModel.AllWellBeingsDictionary?.Keys.ToList(), ViewModel.EnabledDates);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unload runs before the bindings are detached, and it runs even if the load started
            // in OnCreate has not finished.
            ViewModel.Unload();

            foreach (var binding in bindings)
            {
                binding.Detach();
            }
            bindings.Clear();
        }
        #endregion

        #region Methods
        private void SetBindings()
        {
            // Because the SelectedDate and FocusedDate bindings are two-way, picking or paging in
            // the calendar writes back to the view model. The time fields show "HH:mm" in the
            // invariant culture, and text typed into them goes back through ToTime. For example, a
            // BedTime of 22:05 shows as "22:05".
            bindings = new List<Binding>
            {
                this.SetBinding(() => ViewModel.IsLoading, () => LoadingView.Visibility)
                    .ConvertSourceToTarget(VisibilityConverter.ShowIfTrue),
                this.SetBinding(() => ViewModel.SelectedDate, () => Calendar.SelectedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.FocusedDate, () => Calendar.FocusedDate, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.AllWellBeingsDictionary).WhenSourceChanges(() =>
                {
                    // A new dictionary from the view model re-marks the calendar in the same way
                    // as the end of OnCreate.
                    Calendar.UpdateEvents(ViewModel.AllWellBeingsDictionary?.Keys.ToList(), ViewModel.EnabledDates);
                }),
                this.SetBinding(() => ViewModel.BedTime, () => BedTimeEditText.Text, BindingMode.TwoWay)
                    .ConvertSourceToTarget(time => time.ToString("HH:mm", CultureInfo.InvariantCulture))
                    .ConvertTargetToSource(text => ToTime(text, ViewModel.BedTime)),
                this.SetBinding(() => ViewModel.WakeUpTime, () => WakeUpTimeEditText.Text, BindingMode.TwoWay)
                    .ConvertSourceToTarget(time => time.ToString("HH:mm", CultureInfo.InvariantCulture))
                    .ConvertTargetToSource(text => ToTime(text, ViewModel.WakeUpTime)),
                this.SetBinding(() => ViewModel.SleepQuality, () => SleepQualitySlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.ReadinessToTrain, () => ReadinessToTrainSlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Soreness, () => SorenessSlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Stress, () => StressSlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Mood, () => MoodSlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.UrineColorLevel, () => UrineColorSlider.Progress, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Temperature, () => TemperatureEditText.Text, BindingMode.TwoWay),
                // Flipping the diagram updates the view model, whose side filters the area list.
                this.SetBinding(() => ViewModel.FrontBodySelected, () => InjuriesView.IsFrontView, BindingMode.TwoWay),
                this.SetBinding(() => ViewModel.Injuries, () => InjuriesView.Injuries),
                this.SetBinding(() => ViewModel.CanSubmitRecord).WhenSourceChanges(() =>
                {
                    // Each change to CanSubmitRecord switches the whole form between editable and
                    // read-only.
                    EnableDisableFields(ViewModel.CanSubmitRecord);
                })
            };
        }

        /// <summary>
        /// Flexbox lays the area items out in rows from the left and wraps them to a new row when a
        /// row is full.
        /// </summary>
        private void InitInjuredAreas()
        {
            InjuredAreasList.SetLayoutManager(new FlexboxLayoutManager(this)
            {
                FlexDirection = FlexDirection.Row,
                JustifyContent = JustifyContent.FlexStart,
                FlexWrap = FlexWrap.Wrap
            });
            // The adapter comes from ViewModel.InjuriesList and uses the two callbacks below to
            // make and fill its items.
            InjuredAreasList.SetAdapter(ViewModel.InjuriesList.GetRecyclerAdapter(BindInjuredArea, CreateInjuredArea));
        }

        private InjuredAreaViewHolder CreateInjuredArea(ViewGroup parent, int viewType)
        {
            // Passing the parent gives the item its layout parameters. The false stops the
            // inflater from attaching the item, because the RecyclerView adds it itself.
            return new InjuredAreaViewHolder(LayoutInflater.Inflate(Resource.Layout.item_injured_area, parent, false));
        }

        private void BindInjuredArea(InjuredAreaViewHolder holder, Injury injury, int position)
        {
            // The remove callback captures the injury of this bind, so it removes the area the
            // holder shows at that time.
            holder.SetHolder(this, injury, (sender, e) => ViewModel.RemoveInjureArea(injury));
        }

        /// <summary>
        /// A day that cannot take a record shows its values only: the inputs and the pain map's
        /// areas are disabled (its Front/Back toggle still turns it), the marked areas' list is
        /// covered and the save button is gone.
        /// </summary>
        private void EnableDisableFields(bool enabled)
        {
            BedTimeEditText.Enabled = enabled;
            WakeUpTimeEditText.Enabled = enabled;
            SleepQualitySlider.Enabled = enabled;
            ReadinessToTrainSlider.Enabled = enabled;
            SorenessSlider.Enabled = enabled;
            StressSlider.Enabled = enabled;
            MoodSlider.Enabled = enabled;
            UrineColorSlider.Enabled = enabled;
            TemperatureEditText.Enabled = enabled;
            InjuriesView.Enabled = enabled;
            // With enabled false, the pain block becomes visible and the save button is hidden.
            // With enabled true, the reverse happens.
            PainBlockView.Visibility = enabled ? ViewStates.Gone : ViewStates.Visible;
            SaveButton.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The typed "HH:mm" on the day of the current value; text that is not a time keeps the
        /// current value.
        /// </summary>
        private static DateTime ToTime(string text, DateTime current)
        {
            // Example: current holds 22:05 on some day and the text is " 7:30 ". The text trims to
            // "7:30", which matches "H:mm", so the result is 07:30 on that same day. "25:00" does
            // not parse, so the result is current unchanged.
            return DateTime.TryParseExact(text?.Trim(), new[] { "H:mm", "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)
                ? current.Date.Add(time.TimeOfDay)
                : current;
        }
        #endregion
    }
}
