/*
 * Builds the Travels screen on Activity_BaseCategory by overriding the subtitle, bottom-menu and
 * fragment hooks. Every tab shows the travel-and-tours category through Fragment_News. The local
 * and international tabs pass a news-type ID as the first argument. The packages tab passes a
 * tour-package tag as the third. The chosen fragment replaces the content of fragment_container.
 * Titles are set by ID after bottom_travel is inflated. SingleTask launch mode keeps one instance.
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
    // Activity - Travels category
    [Activity(Label = "Travels", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_Travels : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Travels";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_travel);
            
            // The base version runs after the travel items are in place. Without Clear,
            // InflateMenu would append a second set.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.localMovieNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.localNews));
            // The menu IDs are localMovieNews and internationalMovieNews, so bottom_travel must
            // declare those IDs or FindItem returns null and SetTitle throws.
            bottomNavigation.Menu.FindItem(Resource.Id.internationalMovieNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.internationalNews));
            bottomNavigation.Menu.FindItem(Resource.Id.packages).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.packages));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // All three slug lookups run on every call, even for the packages tab, which uses only
            // catID.
            string internationalID = NewsUtility.GetNewsTypeIDFromSlug("international");
            string localID = NewsUtility.GetNewsTypeIDFromSlug("local");
            string catID = NewsUtility.GetCategoryIDFromSlug("travel-and-tours");

            switch (id)
            {
                case Resource.Id.localMovieNews:
                    // The news-type ID goes in the first argument and the tag stays empty.
                    fragment = Fragment_News.newInstance(localID, catID, "", "posted_at");
                    break;

                case Resource.Id.internationalMovieNews:
                    fragment = Fragment_News.newInstance(internationalID, catID, "", "posted_at");
                    break;

                case Resource.Id.packages:
                    // The packages tab filters by tag instead of news type, leaving the first
                    // argument empty.
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("tour-package"), "posted_at");
                    break;

                default:
                    // Unlisted IDs show the whole category, with no type or tag, a list that none
                    // of the three tabs shows.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Each branch assigns, so this returns only when newInstance yields null. Otherwise
            // Replace is committed without a back-stack entry.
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
