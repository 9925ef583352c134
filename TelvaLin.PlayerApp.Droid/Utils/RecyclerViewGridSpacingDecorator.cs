/*
 * Item decoration that puts even gaps between the columns of a grid list and above every row but
 * the first. Outer edges get no gap, and the sides are mirrored for right-to-left layouts.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace TelvaLin.PlayerApp.Droid.Utils
{
    public class RecyclerViewGridSpacingDecorator : RecyclerView.ItemDecoration
    {
        private int spacing;
        private int spanCount;

        public RecyclerViewGridSpacingDecorator(int spacing, int spanCount)
        {
            this.spacing = spacing;
            this.spanCount = spanCount;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildAdapterPosition(view);
            // The column is the position modulo spanCount, so spanCount must not be zero. With
            // spanCount 3, position 4 is column 1, a middle cell with spacing on both sides, which
            // leaves neighbours 2×spacing apart.
            int column = position % spanCount;
            bool isStart = column == 0;
            bool isEnd = column == spanCount - 1;
            var context = parent.Context;
            if (isStart)
            {
                if (IsRTL(context))
                    outRect.Left = spacing;
                else
                    outRect.Right = spacing;
            }
            else if (isEnd)
            {
                if (IsRTL(context))
                    outRect.Right = spacing;
                else
                    outRect.Left = spacing;
            }
            else
            {
                outRect.Left = spacing;
                outRect.Right = spacing;
            }

            // Positions 0 to spanCount-1 form the first row and get no top gap.
            if (position >= spanCount)
                outRect.Top = spacing;

        }

        private bool IsRTL(Context context)
        {
            return context.Resources.Configuration.LayoutDirection == LayoutDirection.Rtl;
        }
    }
}
