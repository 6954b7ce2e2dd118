/*
 * Builds the Horror screen on Activity_BaseCategory by overriding the subtitle, bottom-menu and
 * fragment hooks. Both tabs show the single horror category through Fragment_News and differ only
 * in the fourth argument, posted_at or view_count. LoadFragment resolves the category ID by slug
 * on each call and swaps the new fragment into fragment_container. Menu titles are set by ID, so
 * they depend on bottom_horror being inflated first. SingleTask launch mode reuses an existing
 * instance when the activity is started again.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Square.Picasso;
using static Android.Support.Design.Widget.BottomNavigationView;
using JP.Wasabeef.Recyclerview.Animators;
using Com.Santalu.Aspectratioimageview;
using Quadevel;
using Square.Picasso;
using Android.Support.V4.Content;
using Android.Content.PM;

namespace ZalveBex
{
    // Activity - Horror category
    [Activity(Label = "Horror", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_HorrorNews : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Horror";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_horror);
            
            // The base version is called only after the menu is cleared and refilled, so it works
            // on the horror items. Without Clear, InflateMenu would append a second copy of the
            // items.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.allNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNews));
            // Each ID must be present in bottom_horror, because FindItem returns null otherwise
            // and SetTitle would throw.
            bottomNavigation.Menu.FindItem(Resource.Id.mostPopular).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.mostPopular));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // Both branches share this single category ID.
            string catID = NewsUtility.GetCategoryIDFromSlug("horror");

            switch (id)
            {
                case Resource.Id.allNews:
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;

                case Resource.Id.mostPopular:
                    // This differs from allNews only in passing view_count instead of posted_at.
                    fragment = Fragment_News.newInstance("", catID, "", "view_count");
                    break;

                default:
                    // Unlisted IDs fall back to the allNews list.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Each branch assigns, so this returns only if newInstance yields null, which leaves
            // the current fragment in place. Replace runs without a back-stack entry, so Back does
            // not revert the tab.
            if (fragment == null)
            {
                // No fragments created, return
                return;
            }

            // Activate new fragment
            SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.fragment_container, fragment)
                .Commit();
        }
    }
}
