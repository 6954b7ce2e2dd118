// Stand-in for the Android host: the menus that menu XML inflates into (options menu,
// bottom navigation, navigation drawer).
using System;
using System.Collections.Generic;
using Android.Views;

namespace Android.Host
{
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> items = new List<MenuItem>();

        public IMenuItem FindItem(int id)
        {
            foreach (MenuItem item in items)
                if (item.ItemId == id) return item;
            return null;
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id, string title)
        {
            ItemId = id;
            Title = title;
            IsVisible = true;
        }

        public int ItemId { get; private set; }
        internal string Title { get; private set; }
        internal bool IsVisible { get; set; }
        internal bool IsChecked { get; private set; }
        public View ActionView { get; internal set; }

        public IMenuItem SetTitle(Java.Lang.ICharSequence title)
        {
            Title = title == null ? null : title.ToString();
            return this;
        }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }
    }
}
