/*
 * Binds one calendar event to a list row. The constructor looks up four child views once.
 * SetHolder fills them each time the row is bound: it tints a colour marker, sets the name and
 * location, and shows a start–end time range only for events not flagged all-day.
 */
using Android.Views;
using BELDEREN.Common.Core.Data.Domain;
using BELDEREN.Common.Droid.ViewHolders;
using Android.Widget;
using BELDEREN.Common.Droid.Converters;
using static Android.Content.Res.ColorStateList;

namespace TelvaLin.PlayerApp.Droid.ViewHolders
{
    public class AgendaViewHolder : BaseViewHolder
    {
        #region Views

        readonly View eventColor;
        readonly TextView eventDescription;
        readonly TextView eventLocation;
        readonly TextView eventTime;

        #endregion

        public AgendaViewHolder(View itemView) : base(itemView)
        {
            eventColor = itemView.FindViewById<View>(Resource.Id.eventColor);
            eventDescription = itemView.FindViewById<TextView>(Resource.Id.eventDescription);
            eventLocation = itemView.FindViewById<TextView>(Resource.Id.eventLocation);
            eventTime = itemView.FindViewById<TextView>(Resource.Id.eventTime);
        }

        public void SetHolder(CalendarEvent item)
        {
            // The converted calendar colour is wrapped in a single-colour state list so it tints
            // the marker's background.
            eventColor.BackgroundTintList = ValueOf(ColorConverter.Convert(item.CalendarColor));
            eventDescription.Text = item.Name;
            eventLocation.Text = item.Local;

            // Any flag value other than true falls through to the time range. The text is cleared
            // here so a recycled row keeps no earlier range.
            if (item.IsAllDay is true)
            {
                eventTime.Text = string.Empty;
                return;
            }

            // H:mm gives a 24-hour clock without hour padding, for example 9:05 - 17:30.
            eventTime.Text = $"{item.StartDate:H:mm} - {item.EndDate:H:mm}";
        }
    }
}
