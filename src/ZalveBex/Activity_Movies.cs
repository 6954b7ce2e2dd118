/*
 * Builds the Movies screen on Activity_BaseCategory by overriding the subtitle, bottom-menu and
 * fragment hooks. Every tab shows the movies category through Fragment_News. The international and
 * local tabs also pass a news-type ID, looked up by slug, as the first argument. The chosen
 * fragment replaces whatever is in fragment_container. Item titles are set by ID after
 * bottom_movies is inflated. SingleTask launch mode keeps one instance of the activity.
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
    // Activity - Movies category
    [Activity(Label = "Movies", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_Movies : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Movies";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_movies);
            
            // Called after the clear and inflate so the base version acts on the movie items.
            // Clear stops repeated calls from stacking duplicate items, because InflateMenu
            // appends.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.allNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNews));
            // The internationalMovieNews item takes its title from the internationalNews string,
            // and localMovieNews takes localNews. Each ID must exist in bottom_movies or FindItem
            // returns null and SetTitle throws.
            bottomNavigation.Menu.FindItem(Resource.Id.internationalMovieNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.internationalNews));
            bottomNavigation.Menu.FindItem(Resource.Id.localMovieNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.localNews));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // All three slug lookups run on every call, even for allNews, which uses only catID.
            string internationalID = NewsUtility.GetNewsTypeIDFromSlug("international");
            string localID = NewsUtility.GetNewsTypeIDFromSlug("local");
            string catID = NewsUtility.GetCategoryIDFromSlug("movies");


            switch (id)
            {
                case Resource.Id.allNews:
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;

                case Resource.Id.internationalMovieNews:
                    // The news-type ID goes in the first argument, the movies category in the
                    // second, and the tag stays empty.
                    fragment = Fragment_News.newInstance(internationalID, catID, "", "posted_at");
                    break;

                case Resource.Id.localMovieNews:
                    fragment = Fragment_News.newInstance(localID, catID, "", "posted_at");
                    break;

                default:
                    // Unlisted IDs show the same list as allNews.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Since every branch assigns, an early return happens only if newInstance returns
            // null. Replace is committed without a back-stack entry.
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
