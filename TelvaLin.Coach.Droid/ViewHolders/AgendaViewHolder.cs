/*
 * Fills one agenda row with an event's calendar colour, its name and its time range.
 */
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Droid.Converters;
using BELDEREN.Common.Droid.ViewHolders;
using Resource = TelvaLin.Coach.Droid.Resource;

namespace TelvaLin.Coach.Droid.ViewHolders
{
    public class AgendaViewHolder : BaseViewHolder
    {
        private readonly View eventColor;
        private readonly TextView eventDescription;
        private readonly TextView eventTime;

        public AgendaViewHolder(View itemView) : base(itemView)
        {
            eventColor = itemView.FindViewById<View>(Resource.Id.eventColor);
            eventDescription = itemView.FindViewById<TextView>(Resource.Id.eventDescription);
            eventTime = itemView.FindViewById<TextView>(Resource.Id.eventTime);
        }

        public void SetHolder(CalendarEvent item)
        {
            // The calendar colour is converted and applied as a tint, keeping the view's own
            // background shape.
            eventColor.BackgroundTintList = ColorStateList.ValueOf(ColorConverter.Convert(item.CalendarColor));
            eventDescription.Text = item.Name;

            // Compared with true, so only an event marked all day hides the time; any other value
            // shows the range.
            if (item.IsAllDay == true)
            {
                eventTime.Text = string.Empty;
            }
            else
            {
                // H:mm is a 24-hour clock without a leading zero, e.g. 9:05 - 17:30.
                eventTime.Text = $"{item.StartDate:H:mm} - {item.EndDate:H:mm}";
            }
        }
    }
}
