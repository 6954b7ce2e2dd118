using Android.Graphics;
using Android.Views;
using Android.Support.V7.Widget;

namespace ZalveBex
{
    /// <summary>
    /// Even spacing between the cells of a grid of spanCount columns; with includeEdge the outer
    /// edges get the same spacing as the gaps between cells.
    /// </summary>
    public class GridSpacingItemDecoration : RecyclerView.ItemDecoration
    {
        private int spanCount;
        private int spacing;
        private bool includeEdge;

        public GridSpacingItemDecoration(int spanCount, int spacing, bool includeEdge)
        {
            this.spanCount = spanCount;
            this.spacing = spacing;
            this.includeEdge = includeEdge;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildAdapterPosition(view);
            int column = position % spanCount;

            // Each cell takes its share of the gaps on both sides, so all columns end up the same
            // width.
            if (includeEdge)
            {
                outRect.Left = spacing - column * spacing / spanCount;
                outRect.Right = (column + 1) * spacing / spanCount;

                if (position < spanCount)
                    outRect.Top = spacing;
                outRect.Bottom = spacing;
            }
            else
            {
                outRect.Left = column * spacing / spanCount;
                outRect.Right = spacing - (column + 1) * spacing / spanCount;

                if (position >= spanCount)
                    outRect.Top = spacing;
            }
        }
    }
}
