// Stand-in for the Android host: the design support library (Android.Support.Design.Widget
// bottom navigation, navigation drawer view, tabs, floating button, text input;
// Android.Support.Design.BottomNavigation).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class BottomNavigationView : FrameLayout
    {
        readonly Menu menu = new Menu();

        public BottomNavigationView(Context context) : base(context)
        {
        }

        public IMenu Menu
        {
            get { return menu; }
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void InflateMenu(int resId)
        {
            LayoutParser.InflateMenu(Context, resId, menu);
        }

        /// <summary>The user's tap on an item: the listener runs, and the item shows as selected unless it says otherwise.</summary>
        internal void Select(IMenuItem item)
        {
            NavigationItemSelectedEventArgs e = new NavigationItemSelectedEventArgs(true, item);
            if (NavigationItemSelected != null) NavigationItemSelected(this, e);
            if (!e.Handled) return;
            foreach (MenuItem other in menu.items) other.SetChecked(other == item);
        }

        internal MenuItem Selected
        {
            get
            {
                foreach (MenuItem item in menu.items) if (item.IsChecked) return item;
                return menu.items.Count > 0 ? menu.items[0] : null;
            }
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; private set; }
        }
    }

    public class NavigationView : FrameLayout
    {
        readonly Menu menu = new Menu();
        int headers;

        public NavigationView(Context context) : base(context)
        {
        }

        public IMenu Menu
        {
            get { return menu; }
        }

        public Android.Content.Res.ColorStateList ItemIconTintList { get; set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        /// <summary>
        /// Empty here, so the appearance is ignored, whereas Android applies it to the text of the
        /// menu items.
        /// </summary>
        public void SetItemTextAppearance(int resId)
        {
        }

        public View InflateHeaderView(int res)
        {
            View header = LayoutInflater.From(Context).Inflate(res, this, false);
            AddView(header, headers++);
            return header;
        }

        internal void Select(IMenuItem item)
        {
            // Only the listener runs; Handled is ignored and no item becomes checked, whereas
            // Android checks a checkable item when its listener reports the selection handled.
            if (NavigationItemSelected != null) NavigationItemSelected(this, new NavigationItemSelectedEventArgs(true, item));
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; private set; }
        }
    }

    /// <summary>Tabs as views: each tab is a child holding its text (or its custom view); a tap selects it.</summary>
    public class TabLayout : LinearLayout
    {
        readonly List<Tab> tabs = new List<Tab>();
        Android.Support.V4.View.ViewPager pager;

        public TabLayout(Context context) : base(context)
        {
        }

        public int TabCount
        {
            get { return tabs.Count; }
        }

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            // Tabs are built once from the adapter's page titles; later adapter changes or swipes
            // between pages do not update them, whereas Android keeps the tabs in step with the
            // pager.
            foreach (Tab tab in tabs) RemoveView(tab.view);
            tabs.Clear();
            pager = viewPager;
            Android.Support.V4.View.PagerAdapter adapter = viewPager.Adapter;
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                Java.Lang.ICharSequence title = adapter.GetPageTitleFormatted(i);
                Tab tab = new Tab(this, i);
                tab.SetText(title == null ? null : title.ToString());
                tabs.Add(tab);
                AddView(tab.view);
            }
        }

        void Select(Tab tab)
        {
            // Selecting only moves the pager; no tab-selected listener is notified, unlike
            // Android.
            if (pager != null) pager.CurrentItem = tab.Position;
        }

        public sealed class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            internal readonly LinearLayout view;
            readonly TextView label;

            internal Tab(TabLayout parent, int position)
            {
                this.parent = parent;
                Position = position;
                view = new LinearLayout(parent.Context);
                label = new TextView(parent.Context);
                view.AddView(label);
                view.Click += (sender, e) => Select();
            }

            internal int Position { get; private set; }

            View CustomView { get; set; }

            public Tab SetText(string text)
            {
                label.Text = text;
                TextView text1 = CustomView == null ? null : CustomView.FindViewById<TextView>(Android.Resource.Id.Text1);
                if (text1 != null) text1.Text = text;
                return this;
            }

            public Tab SetCustomView(View view)
            {
                if (CustomView != null) this.view.RemoveView(CustomView);
                CustomView = view;
                label.Visibility = view == null ? ViewStates.Visible : ViewStates.Gone;
                if (view != null) this.view.AddView(view);
                return this;
            }

            public void Select()
            {
                parent.Select(this);
            }
        }
    }

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }
    }

    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.Design.BottomNavigation
{
    public enum LabelVisibilityMode
    {
        LabelVisibilityAuto = -1,
    }
}
