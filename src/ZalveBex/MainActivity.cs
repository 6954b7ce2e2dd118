/*
 * Shows a tabbed pager screen. CustomPagerAdapter feeds the ViewPager, and SetupWithViewPager
 * makes TabLayout build one tab per page. Only after that does each tab get a custom view from the
 * adapter. SetText then gives every tab the same label.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.Design.Widget;

namespace ZalveBex
{
    [Activity(Label = "Sample Kitchen", Icon = "@drawable/icon")]
    public class MainActivity : Android.Support.V7.App.AppCompatActivity
    {

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.main);

            Android.Support.V4.View.ViewPager viewpager = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.pager);
            Android.Support.Design.Widget.TabLayout tabLayout = FindViewById<Android.Support.Design.Widget.TabLayout>(Resource.Id.tab_layout);

            CustomPagerAdapter adapter = new CustomPagerAdapter(this, this.SupportFragmentManager);

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.main_toolbar);

            SetSupportActionBar(toolbar);

            SupportActionBar.Title = "Sample Kitchen";

            viewpager.Adapter = adapter;

            tabLayout.SetupWithViewPager(viewpager);

            // TabCount is read after SetupWithViewPager, so the loop covers one tab per adapter
            // page.
            for (int i = 0; i < tabLayout.TabCount; i++)
            {
                TabLayout.Tab tab = tabLayout.GetTabAt(i);
                tab.SetCustomView(adapter.GetTabView(i));
                tab.SetText("Hello");
            }
        }
    }
}
