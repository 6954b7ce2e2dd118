/*
 * Builds the Games screen on top of Activity_BaseCategory by overriding its hooks: the toolbar
 * subtitle, the bottom menu and its item titles, and the fragment shown for a chosen menu item.
 * LoadFragment turns a menu item ID into a Fragment_News. It looks up category and news-type IDs
 * by slug, passes them in, and swaps the result into fragment_container. ApplyBottomBarTexts finds
 * items by ID, so bottom_games must already be inflated when it runs. The activity uses SingleTask
 * launch mode, so starting it again reuses the existing instance instead of creating a new one.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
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

namespace ZalveBex
{
    // Activity - Games category
    [Activity(Label = "Games", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_Games : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Games";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_games);
            
            // The base version runs after Clear and InflateMenu, so it sees the Games items.
            // Clearing first matters because InflateMenu adds to whatever the menu already holds,
            // and a repeat call would otherwise duplicate the items.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.pcGames).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.pcGames));
            // FindItem returns null for an ID that is not in the inflated menu, so each ID here
            // must exist in bottom_games or SetTitle throws.
            bottomNavigation.Menu.FindItem(Resource.Id.mobileGames).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.mobileGames));
            bottomNavigation.Menu.FindItem(Resource.Id.gameGuideNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.gameGuideNews));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // Both IDs are looked up on every call, whichever tab is chosen, because the guide tab
            // needs both of them.
            string pcGamesCatID = NewsUtility.GetCategoryIDFromSlug("pc-console-games");
            string mobileGamesCatID = NewsUtility.GetCategoryIDFromSlug("mobile-games");

            switch (id)
            {
                case Resource.Id.pcGames:
                    fragment = Fragment_News.newInstance("", pcGamesCatID, "", "posted_at");
                    break;

                case Resource.Id.mobileGames:
                    fragment = Fragment_News.newInstance("", mobileGamesCatID, "", "posted_at");
                    break;

                case Resource.Id.gameGuideNews:
                    // The guide tab joins the two category IDs with a comma (IDs 4 and 9 give
                    // "4,9"). It also sets the guide news type and passes view_count rather than
                    // posted_at.
                    fragment = Fragment_News.newInstance(NewsUtility.GetNewsTypeIDFromSlug("guide"), pcGamesCatID + "," + mobileGamesCatID, "", "view_count");
                    break;

                default:
                    // Any ID not handled above shows the same list as the pcGames tab.
                    fragment = Fragment_News.newInstance("", pcGamesCatID, "", "posted_at");
                    break;
            }

            // Every branch assigns a fragment, so this returns early only if newInstance gives
            // back null, and then the current fragment stays. Otherwise Replace swaps out the
            // container's contents. No AddToBackStack is called, so Back does not step through
            // tabs. Commit schedules the change instead of applying it at once.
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
