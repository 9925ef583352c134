using Android.Views;

namespace BELDEREN.Common.Droid.ViewHolders
{
    /// <summary>
    /// A row of a BottomSheetListFilter; the caller's bind delegate fills it from ItemView, and a
    /// tap on it toggles the row's item.
    /// </summary>
    public class FilterItemViewHolder : BaseViewHolder
    {
        #region Constructors
        public FilterItemViewHolder(View itemView) : base(itemView)
        {
        }
        #endregion
    }
}
