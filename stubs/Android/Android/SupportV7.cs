// Stand-in for the Android host: the v7 support library (Android.Support.V7.App activity,
// action bar and alert dialog; Android.Support.V7.Widget RecyclerView, Toolbar, SearchView).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Views;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar windowBar;
        ActionBar toolbarBar;

        /// <summary>The toolbar's bar once one is set; otherwise the window's, unless the theme has none.</summary>
        public ActionBar SupportActionBar
        {
            get
            {
                if (toolbarBar != null) return toolbarBar;
                if (themeName != null && themeName.Contains("NoActionBar")) return null;
                return windowBar ?? (windowBar = new ActionBar(null) { Title = Title });
            }
        }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            toolbar.Title = Title;
            toolbarBar = new ActionBar(toolbar);
        }

        internal override string[] BarTitles()
        {
            ActionBar bar = SupportActionBar;
            return bar == null ? base.BarTitles() : new[] { bar.Title, bar.Subtitle };
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly Android.Support.V7.Widget.Toolbar toolbar;
        string title;
        string subtitle;

        internal ActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        public string Title
        {
            get { return toolbar != null ? toolbar.Title : title; }
            set { if (toolbar != null) toolbar.Title = value; else title = value; }
        }

        public string Subtitle
        {
            get { return toolbar != null ? toolbar.Subtitle : subtitle; }
            set { if (toolbar != null) toolbar.Subtitle = value; else subtitle = value; }
        }

        /// <summary>Whether the bar shows its home/up button (the Device taps it with `menu home`).</summary>
        internal bool HomeShown { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            HomeShown = showHomeAsUp;
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetHomeAsUpIndicator(int resId)
        {
        }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object
    {
    }

    public class AlertDialog : Android.App.Dialog
    {
        AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.AddButton(-1, text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.AddButton(-2, text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                // Hands back the same dialog on every call here; Android's Builder creates a new
                // AlertDialog on each Create.
                return dialog;
            }
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public void SetNavigationIcon(int resId)
        {
        }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context)
        {
        }

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        internal void SetQuery(string query, bool submit)
        {
            // Without submit nothing happens here, and the query is never stored; Android puts the
            // text into the search field either way.
            if (submit && QueryTextSubmit != null)
                QueryTextSubmit(this, new QueryTextSubmitEventArgs(true, query));
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }
            public string Query { get; private set; }
        }
    }

    /// <summary>Lists every item: one bound holder per item, its view a child (row) of the list.</summary>
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        Adapter adapter;
        LayoutManager layout;
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        internal readonly List<ViewHolder> holders = new List<ViewHolder>();

        public RecyclerView(Context context) : base(context)
        {
        }

        public bool HasFixedSize { get; set; }

        public void SetAdapter(Adapter adapter)
        {
            if (this.adapter != null) this.adapter.lists.Remove(this);
            this.adapter = adapter;
            if (adapter != null) adapter.lists.Add(this);
            Rebuild();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            layout.list = this;
        }

        public void SetItemAnimator(ItemAnimator animator)
        {
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            decorations.Add(decor);
        }

        public void AddOnScrollListener(OnScrollListener listener)
        {
            scrollListeners.Add(listener);
        }

        public int GetChildAdapterPosition(View child)
        {
            foreach (ViewHolder holder in holders)
                if (holder.ItemView == child) return holder.AdapterPosition;
            return -1;
        }

        internal void Rebuild()
        {
            // Holders are dropped and created again on every rebuild here, whereas Android reuses
            // holders through its recycled view pool.
            RemoveAllViews();
            holders.Clear();
            if (adapter == null) return;
            int count = adapter.ItemCount;
            for (int position = 0; position < count; position++)
            {
                int viewType = adapter.GetItemViewType(position);
                ViewHolder holder = adapter.OnCreateViewHolder(this, viewType);
                holder.ItemViewType = viewType;
                holder.AdapterPosition = position;
                holders.Add(holder);
                AddView(holder.ItemView);
                adapter.OnBindViewHolder(holder, position);
                foreach (ItemDecoration decor in decorations)
                    decor.GetItemOffsets(new Android.Graphics.Rect(), holder.ItemView, this, new State());
            }
            if (layout != null && layout.first >= count) layout.first = Math.Max(0, count - 1);
        }

        /// <summary>The user's swipe to the end of the list: the last row comes into view, then the scroll listeners run.</summary>
        internal void ScrollToEnd()
        {
            int count = adapter == null ? 0 : adapter.ItemCount;
            int dy = 0;
            if (layout != null)
            {
                int first = Math.Max(0, count - layout.VisibleCount);
                dy = (first - layout.first) * 300;
                layout.first = first;
            }
            foreach (OnScrollListener listener in scrollListeners.ToArray()) listener.OnScrollStateChanged(this, 1);
            foreach (OnScrollListener listener in scrollListeners.ToArray()) listener.OnScrolled(this, 0, dy);
            foreach (OnScrollListener listener in scrollListeners.ToArray()) listener.OnScrollStateChanged(this, 0);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> lists = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public void NotifyDataSetChanged()
            {
                foreach (RecyclerView list in lists.ToArray()) list.Rebuild();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                if (itemView == null) throw new Java.Lang.IllegalArgumentException("itemView may not be null");
                ItemView = itemView;
                AdapterPosition = -1;
            }

            public View ItemView { get; private set; }

            public int AdapterPosition { get; internal set; }

            public int Position
            {
                get { return AdapterPosition; }
            }

            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView list;
            internal int first;

            /// <summary>How many rows a phone's screen shows at once.</summary>
            internal virtual int VisibleCount
            {
                get { return 4; }
            }

            public int ItemCount
            {
                get { return list == null || list.adapter == null ? 0 : list.adapter.ItemCount; }
            }

            public int ChildCount
            {
                get { return Math.Max(0, Math.Min(VisibleCount, ItemCount - first)); }
            }

            internal int LastVisible
            {
                get { return ItemCount == 0 ? -1 : Math.Min(ItemCount - 1, first + VisibleCount - 1); }
            }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Android.Graphics.Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
        }

        public class State : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }

        public int FindLastVisibleItemPosition()
        {
            return LastVisible;
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        readonly int spanCount;

        public StaggeredGridLayoutManager(int spanCount, int orientation)
        {
            // The orientation is ignored here; Android lays the grid out vertically or
            // horizontally as asked.
            this.spanCount = spanCount;
        }

        internal override int VisibleCount
        {
            get { return 4 * spanCount; }
        }

        /// <summary>The last position in view in each span (items go to spans in turn).</summary>
        public int[] FindLastVisibleItemPositions(int[] into)
        {
            // An into array shorter than spanCount throws IndexOutOfRangeException here; Android
            // throws IllegalArgumentException.
            int[] positions = into ?? new int[spanCount];
            int last = LastVisible;
            for (int span = 0; span < spanCount; span++)
            {
                int position = last - ((last - span) % spanCount + spanCount) % spanCount;
                positions[span] = position >= first ? position : -1;
            }
            return positions;
        }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    public class ItemTouchHelper : Android.Support.V7.Widget.RecyclerView.ItemDecoration
    {
    }
}
