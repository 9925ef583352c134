using System.Globalization;
using Android.Views;
using Android.Widget;
using BELDEREN.Common.Core.Data.Models;

namespace BELDEREN.Common.Droid.ViewHolders
{
    /// <summary>
    /// A row of the communication centre (layout notification_item_view_holder): the
    /// notification's title, message and date.
    /// </summary>
    public class NotificationViewHolder : BaseViewHolder
    {
        #region Variables
        private readonly TextView title;
        private readonly TextView message;
        private readonly TextView date;
        #endregion

        #region Constructors
        public NotificationViewHolder(View itemView) : base(itemView)
        {
            title = itemView.FindViewById<TextView>(Resource.Id.notification_title);
            message = itemView.FindViewById<TextView>(Resource.Id.notification_message);
            date = itemView.FindViewById<TextView>(Resource.Id.notification_date);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the notification; the date as day and time, e.g. 05/03/2025 18:00.
        /// </summary>
        public void SetHolder(Notification notification)
        {
            title.Text = notification.Title;
            message.Text = notification.Message;
            date.Text = notification.Date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
