using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace BELDEREN.Common.Droid.Adapters
{
    /// <summary>
    /// Adapter of a fixed number of pages (a ViewPager2 of views, not fragments). The view type of a
    /// page is its position, so the create delegate gets the position and picks that page's layout.
    /// </summary>
    public class RecyclerViewPagerAdapter : RecyclerView.Adapter
    {
        #region Variables
        private readonly int itemCount;
        private readonly Func<ViewGroup, int, RecyclerView.ViewHolder> onCreateViewHolder;
        private readonly Action<RecyclerView.ViewHolder, int> onBindViewHolder;
        #endregion

        #region Constructors
        public RecyclerViewPagerAdapter(int itemCount, Func<ViewGroup, int, RecyclerView.ViewHolder> onCreateViewHolder, Action<RecyclerView.ViewHolder, int> onBindViewHolder)
        {
            this.itemCount = itemCount;
            this.onCreateViewHolder = onCreateViewHolder;
            this.onBindViewHolder = onBindViewHolder;
        }
        #endregion

        #region Adapter
        public override int ItemCount => itemCount;

        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return onCreateViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            onBindViewHolder(holder, position);
        }
        #endregion
    }
}
