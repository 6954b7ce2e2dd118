using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

namespace ZalveBex
{
    /// <summary>
    /// Pager of Fragment_Friends pages for the sample tab screen; GetTabView gives each tab its
    /// custom view.
    /// </summary>
    public class CustomPagerAdapter : FragmentPagerAdapter
    {
        const int PAGE_COUNT = 3;

        readonly Context context;

        public CustomPagerAdapter(Context context, Android.Support.V4.App.FragmentManager fm) : base(fm)
        {
            this.context = context;
        }

        public override int Count
        {
            get { return PAGE_COUNT; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            return Fragment_Friends.newInstance(position + 1);
        }

        /// <summary>
        /// The text view carries the platform's text1 id, so the text the caller then sets on the
        /// tab shows in it.
        /// </summary>
        public View GetTabView(int position)
        {
            TextView tv = new TextView(context);
            tv.Id = Android.Resource.Id.Text1;
            tv.Text = "Page " + (position + 1);
            return tv;
        }
    }
}
