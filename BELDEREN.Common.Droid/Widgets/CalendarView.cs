using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// A month calendar (layout_calendar_view): the focused month's name, buttons to the previous
    /// and next month within the years given to SetUp, and one cell per day (layout_calendar_day)
    /// that marks the days with events. Tapping an enabled day selects it. SelectedDate and
    /// FocusedDate raise PropertyChanged, so two-way bindings see the user's choices.
    /// </summary>
    public class CalendarView : LinearLayout, INotifyPropertyChanged
    {
        #region Constants
        private const int DaysPerWeek = 7;
        #endregion

        #region Variables
        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;
        private IList<string> years;
        private IList<string> months;
        private IList<DateTime> events;
        private IList<DateTime> enabledDates;
        private TextView monthLabel;
        private ImageButton previousMonthButton;
        private ImageButton nextMonthButton;
        private RecyclerView daysList;
        private DaysAdapter daysAdapter;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructors
        public CalendarView(Context context) : this(context, null)
        {
        }

        public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_calendar_view, this, true);
            monthLabel = FindViewById<TextView>(Resource.Id.calendar_month_label);
            previousMonthButton = FindViewById<ImageButton>(Resource.Id.calendar_previous_month);
            nextMonthButton = FindViewById<ImageButton>(Resource.Id.calendar_next_month);
            daysList = FindViewById<RecyclerView>(Resource.Id.calendar_days);

            previousMonthButton.Click += (sender, e) => MoveMonth(-1);
            nextMonthButton.Click += (sender, e) => MoveMonth(1);

            // A week per row, so the day cells are the list's items in date order.
            daysList.SetLayoutManager(new GridLayoutManager(Context, DaysPerWeek, GridLayoutManager.Vertical, false));
            daysAdapter = new DaysAdapter(this);
            daysList.SetAdapter(daysAdapter);
            Refresh();
        }

        protected CalendarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The chosen day. Setting a day of another month also focuses that month.
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                if (selectedDate == value)
                {
                    return;
                }

                selectedDate = value;
                RaisePropertyChanged();
                if (!IsInFocusedMonth(value))
                {
                    FocusedDate = value;
                }
                else
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// A day of the month shown; moving to another month sets it to that month's first day.
        /// </summary>
        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                if (focusedDate == value)
                {
                    return;
                }

                focusedDate = value;
                RaisePropertyChanged();
                Refresh();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Sets the years the calendar can move through (e.g. "2023", "2024", "2025"), the month
        /// names from January on (extra entries are ignored) and the days that have events
        /// (null for none).
        /// </summary>
        public void SetUp(IList<string> years, IList<string> months, IList<DateTime> events)
        {
            this.years = years;
            this.months = months;
            this.events = events;
            Refresh();
        }

        /// <summary>
        /// Marks the days that have events (null for none). When enabledDates is given only those
        /// days can be selected from then on; null keeps the days enabled so far (all, until a
        /// list is given).
        /// </summary>
        public void UpdateEvents(IList<DateTime> events, IList<DateTime> enabledDates = null)
        {
            this.events = events;
            if (enabledDates != null)
            {
                this.enabledDates = enabledDates;
            }

            Refresh();
        }
        #endregion

        #region Private methods
        private bool IsInFocusedMonth(DateTime date)
        {
            return date.Year == focusedDate.Year && date.Month == focusedDate.Month;
        }

        private DateTime DayOfFocusedMonth(int position)
        {
            return new DateTime(focusedDate.Year, focusedDate.Month, position + 1);
        }

        private bool HasEvent(DateTime day)
        {
            return events != null && events.Any(date => date.Date == day);
        }

        private bool IsEnabled(DateTime day)
        {
            return enabledDates == null || enabledDates.Any(date => date.Date == day);
        }

        /// <summary>
        /// The first day of the month delta months away from the focused one, or null when that
        /// month is outside the years given to SetUp.
        /// </summary>
        private DateTime? MonthFromFocused(int delta)
        {
            var month = new DateTime(focusedDate.Year, focusedDate.Month, 1).AddMonths(delta);
            var validYears = years?.Select(year => int.TryParse(year, out var value) ? value : (int?)null).Where(year => year.HasValue).Select(year => year.Value).ToList();
            if (validYears != null && validYears.Count > 0 && (month.Year < validYears.Min() || month.Year > validYears.Max()))
            {
                return null;
            }

            return month;
        }

        private void MoveMonth(int delta)
        {
            var month = MonthFromFocused(delta);
            if (month.HasValue)
            {
                FocusedDate = month.Value;
            }
        }

        private void OnDayTapped(int position)
        {
            if (position < 0 || position >= DateTime.DaysInMonth(focusedDate.Year, focusedDate.Month))
            {
                return;
            }

            var day = DayOfFocusedMonth(position);
            if (IsEnabled(day))
            {
                SelectedDate = day;
            }
        }

        private string MonthName(int month)
        {
            if (months != null && months.Count >= month && !string.IsNullOrWhiteSpace(months[month - 1]))
            {
                return months[month - 1];
            }

            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        }

        private void Refresh()
        {
            monthLabel.Text = MonthName(focusedDate.Month) + " " + focusedDate.Year.ToString(CultureInfo.InvariantCulture);
            previousMonthButton.Enabled = MonthFromFocused(-1).HasValue;
            nextMonthButton.Enabled = MonthFromFocused(1).HasValue;
            daysAdapter.NotifyDataSetChanged();
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Days
        /// <summary>
        /// One cell per day of the focused month: item n is day n + 1.
        /// </summary>
        private class DaysAdapter : RecyclerView.Adapter
        {
            private readonly CalendarView calendar;

            public DaysAdapter(CalendarView calendar)
            {
                this.calendar = calendar;
            }

            public override int ItemCount => DateTime.DaysInMonth(calendar.focusedDate.Year, calendar.focusedDate.Month);

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_calendar_day, parent, false);
                var holder = new DayViewHolder(itemView);
                itemView.Click += (sender, e) => calendar.OnDayTapped(holder.AdapterPosition);
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var dayHolder = (DayViewHolder)holder;
                var day = calendar.DayOfFocusedMonth(position);
                dayHolder.DayLabel.Text = day.Day.ToString(CultureInfo.InvariantCulture);
                dayHolder.EventMarker.Visibility = calendar.HasEvent(day) ? ViewStates.Visible : ViewStates.Invisible;
                dayHolder.ItemView.Selected = day == calendar.selectedDate.Date;
                dayHolder.ItemView.Enabled = calendar.IsEnabled(day);
            }
        }

        private class DayViewHolder : RecyclerView.ViewHolder
        {
            public DayViewHolder(View itemView) : base(itemView)
            {
                DayLabel = itemView.FindViewById<TextView>(Resource.Id.calendar_day_label);
                EventMarker = itemView.FindViewById<View>(Resource.Id.calendar_day_event_marker);
            }

            public TextView DayLabel { get; }

            public View EventMarker { get; }
        }
        #endregion
    }
}
