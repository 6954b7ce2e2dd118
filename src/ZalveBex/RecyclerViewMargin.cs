using Android.Graphics;
using Android.Views;
using Android.Support.V7.Widget;

namespace ZalveBex
{
    /// <summary>
    /// Leaves the same margin around every row of a list; only the first row gets one above it,
    /// so neighbouring rows are not spaced twice.
    /// </summary>
    public class RecyclerViewMargin : RecyclerView.ItemDecoration
    {
        private int margin;

        public RecyclerViewMargin(int margin)
        {
            this.margin = margin;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int position = parent.GetChildAdapterPosition(view);

            outRect.Left = margin;
            outRect.Right = margin;
            outRect.Bottom = margin;
            if (position == 0)
                outRect.Top = margin;
        }
    }
}
