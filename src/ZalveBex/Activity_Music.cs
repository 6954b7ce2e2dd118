/*
 * Builds the Music and Events screen on Activity_BaseCategory by overriding the subtitle,
 * bottom-menu and fragment hooks. LoadFragment resolves three category IDs by slug and builds a
 * Fragment_News. That fragment shows music alone, music joined with celebrity, or events alone,
 * and it replaces the content of fragment_container. Titles are set by ID once bottom_music is
 * inflated. The Activity attribute sets no LaunchMode, so the default standard mode applies and
 * each start may create a new instance.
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

namespace ZalveBex
{
    // Activity - Music category
    [Activity(Label = "Music and Events")]
    public class Activity_Music : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Music & Events";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            {
                // Clear bottom navigation bar's menu
                bottomNavigation.Menu.Clear();

                // Inflate new bottom navigation bar menu
                bottomNavigation.InflateMenu(Resource.Menu.bottom_music);
                
                // The base version runs last, after the music items are in place. Clear comes
                // first because InflateMenu adds to the existing items rather than replacing them.
                base.InflateBottomNavigationBarMenu();
            }
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.allNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNews));
            // FindItem returns null for IDs missing from bottom_music, which would make SetTitle
            // throw.
            bottomNavigation.Menu.FindItem(Resource.Id.celebrity).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.celebrity));
            bottomNavigation.Menu.FindItem(Resource.Id.events).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.events));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;


            // The three lookups run on every call, whichever tab is picked.
            string musicCatID = NewsUtility.GetCategoryIDFromSlug("music");
            string celebrityCatID = NewsUtility.GetCategoryIDFromSlug("celebrity");
            string eventCatID = NewsUtility.GetCategoryIDFromSlug("event");

            switch (id)
            {
                case Resource.Id.allNews:
                    fragment = Fragment_News.newInstance("", musicCatID, "", "posted_at");
                    break;

                case Resource.Id.celebrity:
                    // The celebrity tab passes both category IDs joined by a comma (IDs 2 and 5
                    // give "2,5"), so it also includes the music category.
                    fragment = Fragment_News.newInstance("", musicCatID + "," + celebrityCatID, "", "posted_at");
                    break;

                case Resource.Id.events:
                    // The events tab uses only the event category, without music.
                    fragment = Fragment_News.newInstance("", eventCatID, "", "posted_at");
                    break;

                default:
                    // Unlisted IDs fall back to the music-only list.
                    fragment = Fragment_News.newInstance("", musicCatID, "", "posted_at");
                    break;
            }

            // Returns early only if newInstance yields null, since each branch assigns. Otherwise
            // the new fragment replaces the old one, with no back-stack entry.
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
