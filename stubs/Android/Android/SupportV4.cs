// Stand-in for the Android host: the v4 support library (Android.Support.V4.App fragments and
// pager adapter, .Content, .View pager and compat helpers, .Widget drawer and pull-to-refresh).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }

        public View View { get; internal set; }

        /// <summary>What the fragment was made with; Android hands it back to a re-created fragment.</summary>
        public Bundle Arguments { get; set; }

        internal bool created;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public void StartActivity(Type type)
        {
            Activity.StartActivity(type);
        }

    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity activity;
        readonly Dictionary<int, Fragment> added = new Dictionary<int, Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        /// <summary>Puts the fragment's view in the container in place of the one there (create, view, add).</summary>
        internal void Replace(int containerViewId, Fragment fragment)
        {
            ViewGroup container = activity.FindViewById<ViewGroup>(containerViewId);
            if (container == null)
                throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + containerViewId.ToString("x") + " (" + AppResources.IdName(containerViewId) + ") for fragment " + fragment.GetType().Name);
            Fragment old;
            if (added.TryGetValue(containerViewId, out old))
            {
                // Only the old view is taken out here; Android also runs the replaced fragment's
                // teardown callbacks such as OnDestroyView.
                Remove(old, container);
            }
            added[containerViewId] = fragment;
            Show(activity, fragment, container);
        }

        internal static void Remove(Fragment fragment, ViewGroup container)
        {
            if (fragment.View != null) container.RemoveView(fragment.View);
        }

        internal static void Show(FragmentActivity activity, Fragment fragment, ViewGroup container)
        {
            fragment.Activity = activity;
            // Only OnCreate and OnCreateView run here, with null saved state; Android also runs
            // callbacks such as OnAttach, OnStart and OnResume.
            if (!fragment.created)
            {
                fragment.created = true;
                fragment.OnCreate(null);
            }
            View view = fragment.OnCreateView(activity.LayoutInflater, container, null);
            fragment.View = view;
            if (view != null) container.AddView(view);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            ops.Add(() => manager.Replace(containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            // Runs on the UI thread after the current work, as Android runs pending transactions.
            List<Action> todo = new List<Action>(ops);
            Device.Post(manager.activity, () => { foreach (Action op in todo) op(); });
            // Always 0 here; Android returns the back stack entry's id, or a negative number when
            // the transaction was not added to the back stack.
            return 0;
        }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager fragmentManager;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }
    }

    /// <summary>Shows one page at a time: the current page's fragment view is its child.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int currentItem;
        readonly Dictionary<int, Android.Support.V4.App.Fragment> pages = new Dictionary<int, Android.Support.V4.App.Fragment>();
        internal event EventHandler PageChanged;

        public ViewPager(Context context) : base(context)
        {
        }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                pages.Clear();
                RemoveAllViews();
                currentItem = 0;
                // Only the current page's fragment becomes a child here; Android's ViewPager also
                // keeps the neighboring pages attached by default.
                if (adapter != null && adapter.Count > 0)
                    Device.Post(Context, () => ShowPage(currentItem));
            }
        }

        public int CurrentItem
        {
            get { return currentItem; }
            set
            {
                // Out-of-range values are ignored here, while Android clamps them to the first or
                // last page.
                if (adapter == null || value < 0 || value >= adapter.Count || value == currentItem) return;
                currentItem = value;
                ShowPage(value);
                if (PageChanged != null) PageChanged(this, EventArgs.Empty);
            }
        }

        void ShowPage(int position)
        {
            Android.Support.V4.App.FragmentPagerAdapter fragments = adapter as Android.Support.V4.App.FragmentPagerAdapter;
            if (fragments == null || position != currentItem) return;
            Android.Support.V4.App.FragmentActivity activity = (Android.Support.V4.App.FragmentActivity)Context;
            foreach (Android.Support.V4.App.Fragment shown in pages.Values)
            {
                if (shown.View != null && shown.View.ParentGroup == this)
                    Android.Support.V4.App.FragmentManager.Remove(shown, this);
            }
            Android.Support.V4.App.Fragment fragment;
            if (!pages.TryGetValue(position, out fragment))
            {
                fragment = fragments.GetItem(position);
                pages[position] = fragment;
            }
            Android.Support.V4.App.FragmentManager.Show(activity, fragment, this);
        }
    }

    public static class MenuItemCompat
    {
        public static Android.Views.View GetActionView(IMenuItem item)
        {
            return item.ActionView;
        }
    }

    public static class GravityCompat
    {
        public const int Start = 8388611;
    }
}

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }

        /// <summary>Whether the drawer (the child NavigationView) is open.</summary>
        internal bool IsOpen { get; private set; }

        public event EventHandler<DrawerSlideEventArgs> DrawerSlide;

        internal View Drawer
        {
            get
            {
                foreach (View child in children)
                    if (child is Android.Support.Design.Widget.NavigationView) return child;
                return children.Count > 1 ? children[children.Count - 1] : null;
            }
        }

        public void OpenDrawer(int gravity)
        {
            // The gravity argument is ignored here; Android opens the drawer on the matching edge.
            SetOpen(true);
        }

        public void CloseDrawer(View drawerView)
        {
            SetOpen(false);
        }

        public void CloseDrawers()
        {
            SetOpen(false);
        }

        /// <summary>The drawer slides open or closed; its slide listeners run on the way.</summary>
        internal void SetOpen(bool open)
        {
            if (open == IsOpen) return;
            // DrawerSlide fires once with the end offset 0 or 1 here; Android reports it
            // repeatedly with intermediate offsets while the drawer moves.
            if (DrawerSlide != null) DrawerSlide(this, new DrawerSlideEventArgs(Drawer, open ? 1f : 0f));
            IsOpen = open;
        }

        public class DrawerSlideEventArgs : EventArgs
        {
            public DrawerSlideEventArgs(View drawerView, float slideOffset)
            {
                DrawerView = drawerView;
                SlideOffset = slideOffset;
            }

            public View DrawerView { get; private set; }
            public float SlideOffset { get; private set; }
        }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>The user's pull: only an enabled layout starts a refresh.</summary>
        internal bool Pull()
        {
            if (!Enabled) return false;
            Refreshing = true;
            if (Refresh != null) Refresh(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// The distance is ignored here; Android uses it as the pull length that triggers a
        /// refresh.
        /// </summary>
        public void SetDistanceToTriggerSync(int distance)
        {
        }
    }
}
