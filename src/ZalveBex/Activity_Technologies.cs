/*
 * Builds the Technologies screen on Activity_BaseCategory by overriding the subtitle, bottom-menu
 * and fragment hooks. All tabs show the technology category through Fragment_News. The mobileGames
 * and gadgets tabs narrow it by a tag ID looked up by slug. The chosen fragment replaces the
 * content of fragment_container. Titles are set by ID after bottom_technologies is inflated.
 * SingleTask launch mode reuses the existing instance.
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
    // Activity - Technologies category
    [Activity(Label = "Technologies", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_Technologies : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Technologies";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_technologies);
            
            // Runs after Clear and InflateMenu so the base version sees the technology items.
            // InflateMenu appends, so Clear keeps repeat calls from duplicating them.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.allNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNews));
            // The mobileGames item reuses the mobileGames string for its title. As with every item
            // here, its ID must be in bottom_technologies or FindItem returns null.
            bottomNavigation.Menu.FindItem(Resource.Id.mobileGames).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.mobileGames));
            bottomNavigation.Menu.FindItem(Resource.Id.gadgets).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.gadgets));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // This category ID is shared by every branch and resolved on each call.
            string catID = NewsUtility.GetCategoryIDFromSlug("technology");

            switch (id)
            {
                case Resource.Id.allNews:
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;

                case Resource.Id.mobileGames:
                    // The mobileGames item filters by the mobile-phones tag, passed as the third
                    // argument alongside the technology category.
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("mobile-phones"), "posted_at");
                    break;

                case Resource.Id.gadgets:
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("gadgets"), "posted_at");
                    break;

                default:
                    // Unlisted IDs show the untagged list, the same as allNews.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Returns early only if newInstance gives null. Otherwise Replace swaps in the new
            // fragment with no back-stack entry.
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
