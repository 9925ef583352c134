// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.ObservableRecyclerAdapter<TItem, THolder>
// (AndroidX recycler helpers): a RecyclerView adapter over a list that follows the list's changes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>
    /// Shows the items of <see cref="DataSource"/>; holders are made and filled by the delegates.
    /// When the list implements INotifyCollectionChanged, each change is passed on to the
    /// RecyclerView as the matching Notify* call.
    /// </summary>
    public class ObservableRecyclerAdapter<TItem, THolder> : RecyclerView.Adapter
        where THolder : RecyclerView.ViewHolder
    {
        #region Fields

        private IList<TItem> dataSource;
        private INotifyCollectionChanged observedList;
        private int selectedPosition = -1;
        private View selectedView;

        #endregion

        #region Properties

        /// <summary>The list shown; setting it shows the new list.</summary>
        public IList<TItem> DataSource
        {
            get => dataSource;
            set
            {
                if (ReferenceEquals(dataSource, value))
                {
                    return;
                }

                if (observedList != null)
                {
                    observedList.CollectionChanged -= OnCollectionChanged;
                    observedList = null;
                }

                dataSource = value;
                selectedPosition = -1;
                selectedView = null;

                if (dataSource is INotifyCollectionChanged notifier)
                {
                    notifier.CollectionChanged += OnCollectionChanged;
                    observedList = notifier;
                }

                NotifyDataSetChanged();
            }
        }

        /// <summary>Fills a holder with the item at a position.</summary>
        public Action<THolder, TItem, int> BindViewHolderDelegate { get; set; }

        /// <summary>Creates a holder for a view type.</summary>
        public Func<ViewGroup, int, THolder> CreateViewHolderDelegate { get; set; }

        /// <summary>Gives the view type of a position; without it every position has type 0.</summary>
        public Func<int, int> GetItemViewTypeDelegate { get; set; }

        /// <summary>Called on a tap of an item with (previous position, previous view, position, view).</summary>
        public Action<int, View, int, View> ClickCallback { get; set; }

        public override int ItemCount => dataSource?.Count ?? 0;

        #endregion

        #region Adapter

        public override int GetItemViewType(int position)
        {
            return GetItemViewTypeDelegate?.Invoke(position) ?? 0;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (CreateViewHolderDelegate == null)
            {
                throw new InvalidOperationException("ObservableRecyclerAdapter has no CreateViewHolderDelegate.");
            }

            var holder = CreateViewHolderDelegate(parent, viewType);
            if (ClickCallback != null && holder?.ItemView != null)
            {
                holder.ItemView.Click += (sender, e) => OnItemClick(holder);
            }

            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            BindViewHolderDelegate?.Invoke((THolder)holder, dataSource[position], position);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            (holder as CachingViewHolder)?.Recycle();
            base.OnViewRecycled(holder);
        }

        #endregion

        #region Helpers

        private void OnItemClick(THolder holder)
        {
            var position = holder.AdapterPosition;
            if (position < 0)
            {
                return;
            }

            var previousPosition = selectedPosition;
            var previousView = selectedView;
            selectedPosition = position;
            selectedView = holder.ItemView;
            ClickCallback?.Invoke(previousPosition, previousView, position, holder.ItemView);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0 && e.NewItems != null:
                    NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0 && e.OldItems != null:
                    NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0 && e.NewItems != null:
                    NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move when e.OldStartingIndex >= 0 && e.NewStartingIndex >= 0 && e.NewItems?.Count == 1:
                    NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    // Reset, and changes that do not say where they happened.
                    NotifyDataSetChanged();
                    break;
            }
        }

        #endregion
    }
}
