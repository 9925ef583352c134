using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Droid.ViewHolders;
using Google.Android.Material.BottomSheet;

namespace BELDEREN.Common.Droid.Widgets
{
    /// <summary>
    /// Bottom sheet that lists filter items for the user to select. The main layout shows Title in
    /// filter_title and the rows in recyclerView; each row is made from the row layout and filled by
    /// the caller's bind delegate, which paints the item's selected state. Tapping a row toggles its
    /// item (Single: at most one item stays selected). PresentAsync completes when the sheet closes,
    /// with all the items and their IsSelected.
    /// </summary>
    public class BottomSheetListFilter<TFilter, TItem> : BottomSheetDialogFragment where TFilter : IFilterItem<TItem>
    {
        #region Variables
        private readonly IList<TFilter> items;
        private readonly int mainLayoutId;
        private readonly int viewId;
        private readonly int rowLayoutId;
        private readonly Action<FilterItemViewHolder, TFilter, int> onBind;
        private readonly BottomSheetFilterSelectionType selectionType;
        private string title;
        private TextView titleLabel;
        private FilterAdapter adapter;
        private TaskCompletionSource<IList<TFilter>> resultTask;
        #endregion

        #region Constructors
        /// <summary>
        /// recyclerViewId is a view of the main layout: the list of rows, or the control that
        /// closes the sheet (the rows then go into recyclerView).
        /// </summary>
        public BottomSheetListFilter(IList<TFilter> filter_items, int main_layoutId, int recyclerViewId, int row_layoutId, Action<FilterItemViewHolder, TFilter, int> onBind, BottomSheetFilterSelectionType selectionType)
        {
            items = filter_items;
            mainLayoutId = main_layoutId;
            viewId = recyclerViewId;
            rowLayoutId = row_layoutId;
            this.onBind = onBind;
            this.selectionType = selectionType;
        }

        /// <summary>
        /// A single-selection sheet; viewId is the control of filterItemsLayout that closes it.
        /// </summary>
        public BottomSheetListFilter(IList<TFilter> items, int filterItemsLayout, int viewId, int rowLayoutId, Action<FilterItemViewHolder, TFilter, int> onBind)
            : this(items, filterItemsLayout, viewId, rowLayoutId, onBind, BottomSheetFilterSelectionType.Single)
        {
        }
        #endregion

        #region Properties
        public string Title
        {
            get => title;
            set
            {
                title = value;
                if (titleLabel != null)
                {
                    titleLabel.Text = value;
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Shows the sheet over the activity; the task completes with the items when it closes.
        /// </summary>
        public Task<IList<TFilter>> PresentAsync(AppCompatActivity activity)
        {
            resultTask = new TaskCompletionSource<IList<TFilter>>();
            Show(activity.SupportFragmentManager, nameof(BottomSheetListFilter<TFilter, TItem>));
            return resultTask.Task;
        }
        #endregion

        #region Lifecycle
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(mainLayoutId, container, false);
            titleLabel = view.FindViewById<TextView>(Resource.Id.filter_title);
            if (titleLabel != null)
            {
                titleLabel.Text = title;
            }

            // The given view is looked up before any row exists, since rows may reuse its id.
            var givenView = view.FindViewById(viewId);
            var list = givenView as RecyclerView ?? view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            if (givenView != null && givenView != list)
            {
                givenView.Click += OnCloseClick;
            }

            if (list.GetLayoutManager() == null)
            {
                list.SetLayoutManager(new LinearLayoutManager(Context));
            }

            adapter = new FilterAdapter(this);
            list.SetAdapter(adapter);
            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Every way of closing ends here (the close control, back, a tap outside).
            resultTask?.TrySetResult(items);
        }
        #endregion

        #region Private methods
        private void OnCloseClick(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void Toggle(TFilter item)
        {
            var selected = !item.IsSelected;
            if (selectionType == BottomSheetFilterSelectionType.Single)
            {
                foreach (var other in items)
                {
                    other.IsSelected = false;
                }
            }

            item.IsSelected = selected;
            adapter.NotifyDataSetChanged();
        }
        #endregion

        #region Rows
        private class FilterAdapter : RecyclerView.Adapter
        {
            private readonly BottomSheetListFilter<TFilter, TItem> sheet;

            public FilterAdapter(BottomSheetListFilter<TFilter, TItem> sheet)
            {
                this.sheet = sheet;
            }

            public override int ItemCount => sheet.items?.Count ?? 0;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(sheet.rowLayoutId, parent, false);
                return new FilterItemViewHolder(itemView);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var rowHolder = (FilterItemViewHolder)holder;
                var item = sheet.items[position];
                sheet.onBind?.Invoke(rowHolder, item, position);
                rowHolder.SetClick(rowHolder.ItemView, (sender, e) => sheet.Toggle(item));
            }
        }
        #endregion
    }
}
