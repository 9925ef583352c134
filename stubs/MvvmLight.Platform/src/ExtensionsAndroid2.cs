// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.ExtensionsAndroid2 (AndroidX recycler helpers):
// GetRecyclerAdapter.
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>Creates RecyclerView adapters over lists.</summary>
    public static class ExtensionsAndroid2
    {
        /// <summary>
        /// Creates an adapter that shows <paramref name="list"/> and follows its changes when it
        /// implements INotifyCollectionChanged.
        /// </summary>
        /// <param name="bindViewHolder">Fills a holder with the item at a position.</param>
        /// <param name="createViewHolder">Creates a holder for a view type.</param>
        /// <param name="clickCallback">Optional: called on a tap of an item with (previous position, previous view, position, view).</param>
        /// <param name="getItemViewType">Optional: the view type of a position, passed to <paramref name="createViewHolder"/>.</param>
        public static ObservableRecyclerAdapter<TItem, THolder> GetRecyclerAdapter<TItem, THolder>(
            this IList<TItem> list,
            Action<THolder, TItem, int> bindViewHolder,
            Func<ViewGroup, int, THolder> createViewHolder,
            Action<int, View, int, View> clickCallback = null,
            Func<int, int> getItemViewType = null)
            where THolder : RecyclerView.ViewHolder
        {
            return new ObservableRecyclerAdapter<TItem, THolder>
            {
                DataSource = list,
                BindViewHolderDelegate = bindViewHolder,
                CreateViewHolderDelegate = createViewHolder,
                ClickCallback = clickCallback,
                GetItemViewTypeDelegate = getItemViewType
            };
        }
    }
}
