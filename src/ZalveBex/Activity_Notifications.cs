using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Quadevel;

namespace ZalveBex
{
    /// <summary>
    /// Activity feed in three tabs: everyone's posts, the friends' posts and the user's own. Each
    /// tab is a Fragment_Notifications of that type.
    /// </summary>
    [Activity(Label = "Notifications", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
    Icon = ("@drawable/Icon"))]
    public class Activity_Notifications : BaseActivity
    {
        // The types Fragment_Notifications.LoadItems knows, in tab order; the titles match them.
        static readonly string[] notificationTypes = { "public", "friends", "my_feeds" };
        static readonly string[] tabTitles = { "Public", "Friends", "My Feeds" };

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.activity_notifications;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.SetTheme(Resource.Style.AppTheme_NoActionBar);
            // The base class sets the layout's toolbar as the action bar with its up button.
            base.OnCreate(savedInstanceState);

            if (SupportActionBar != null)
            {
                SupportActionBar.Title = "QUADEVEL";
                SupportActionBar.Subtitle = "Notifications";
            }

            Utilities.InitialiseTelephonyService(this);

            ViewPager viewpager = FindViewById<ViewPager>(Resource.Id.pager);
            TabLayout tabLayout = FindViewById<TabLayout>(Resource.Id.tab_layout);

            viewpager.Adapter = new NotificationsPagerAdapter(SupportFragmentManager);

            // The tabs are made from the adapter here, so their texts are set after this call.
            tabLayout.SetupWithViewPager(viewpager);

            for (int i = 0; i < tabLayout.TabCount; i++)
            {
                tabLayout.GetTabAt(i).SetText(tabTitles[i]);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        class NotificationsPagerAdapter : FragmentPagerAdapter
        {
            public NotificationsPagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
            {
            }

            public override int Count
            {
                get { return notificationTypes.Length; }
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return Fragment_Notifications.newInstance(notificationTypes[position]);
            }
        }
    }
}
