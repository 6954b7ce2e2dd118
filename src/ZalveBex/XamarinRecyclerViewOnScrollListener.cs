using System;
using Android.Support.V7.Widget;

namespace ZalveBex
{
    /// <summary>
    /// Raises LoadMoreEvent whenever a scroll leaves the list's last row in view, so the screen
    /// can ask for the next page.
    /// </summary>
    public class XamarinRecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        public event EventHandler LoadMoreEvent;

        private RecyclerView.LayoutManager layoutManager;

        public XamarinRecyclerViewOnScrollListener(RecyclerView.LayoutManager layoutManager)
        {
            this.layoutManager = layoutManager;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);

            int lastVisible = -1;

            // GridLayoutManager is a LinearLayoutManager; a staggered grid reports one last
            // position for each span.
            if (layoutManager is LinearLayoutManager)
            {
                lastVisible = ((LinearLayoutManager)layoutManager).FindLastVisibleItemPosition();
            }
            else if (layoutManager is StaggeredGridLayoutManager)
            {
                int[] positions = ((StaggeredGridLayoutManager)layoutManager).FindLastVisibleItemPositions(null);
                foreach (int position in positions)
                    lastVisible = Math.Max(lastVisible, position);
            }

            int itemCount = layoutManager.ItemCount;

            if (itemCount > 0 && lastVisible >= itemCount - 1)
            {
                if (LoadMoreEvent != null)
                    LoadMoreEvent(this, EventArgs.Empty);
            }
        }
    }
}
