using System;
using Android.Views;
using Android.Widget;

namespace BELDEREN.Common.Droid.ViewHolders
{
    /// <summary>
    /// An active filter shown as a chip (layout filter_view_holder): its name, and a remove view
    /// whose tap calls the handler of the current bind.
    /// </summary>
    public class FilterViewHolder : BaseViewHolder
    {
        #region Variables
        private readonly TextView filterName;
        private readonly View filterRemove;
        #endregion

        #region Constructors
        public FilterViewHolder(View itemView) : base(itemView)
        {
            filterName = itemView.FindViewById<TextView>(Resource.Id.filter_name);
            filterRemove = itemView.FindViewById<View>(Resource.Id.filter_remove);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows filter; onRemove replaces the handler of the previous bind.
        /// </summary>
        public void SetHolder(string filter, EventHandler onRemove)
        {
            filterName.Text = filter;
            SetClick(filterRemove, onRemove);
        }
        #endregion
    }
}
