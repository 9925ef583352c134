using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace BELDEREN.Common.Droid.Decorators
{
    /// <summary>
    /// Puts the same space between the items of a linear list, along its orientation
    /// (LinearLayoutManager.Horizontal 0 or Vertical 1); optionally also before the first and after
    /// the last item.
    /// </summary>
    public class SimpleSpacingRecyclerViewDecorator : RecyclerView.ItemDecoration
    {
        #region Variables
        private readonly int spacing;
        private readonly int orientation;
        private readonly bool includeEdges;
        #endregion

        #region Constructors
        /// <summary>
        /// Space between the items of a vertical list.
        /// </summary>
        public SimpleSpacingRecyclerViewDecorator(int spacing) : this(spacing, LinearLayoutManager.Vertical)
        {
        }

        public SimpleSpacingRecyclerViewDecorator(int spacing, int orientation)
        {
            this.spacing = spacing;
            this.orientation = orientation;
        }

        /// <summary>
        /// Space between the items of a vertical list, and before the first and after the last
        /// one when includeEdges is true.
        /// </summary>
        public SimpleSpacingRecyclerViewDecorator(int spacing, bool includeEdges) : this(spacing, LinearLayoutManager.Vertical)
        {
            this.includeEdges = includeEdges;
        }
        #endregion

        #region ItemDecoration
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildAdapterPosition(view);
            if (position == RecyclerView.NoPosition)
            {
                return;
            }

            var isFirst = position == 0;
            var isLast = position == state.ItemCount - 1;
            var before = isFirst && includeEdges ? spacing : 0;
            var after = !isLast || includeEdges ? spacing : 0;

            if (orientation == LinearLayoutManager.Horizontal)
            {
                outRect.Left = before;
                outRect.Right = after;
            }
            else
            {
                outRect.Top = before;
                outRect.Bottom = after;
            }
        }
        #endregion
    }
}
