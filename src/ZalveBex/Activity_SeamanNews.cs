/*
 * Builds the Seaman screen on Activity_BaseCategory by overriding the subtitle, bottom-menu and
 * fragment hooks. All tabs use the seaman category through Fragment_News. The company-info and job
 * tabs narrow it with a tag ID looked up by slug and passed as the third argument. The chosen
 * fragment replaces the content of fragment_container. Titles are applied by ID after
 * bottom_seaman is inflated. SingleTask launch mode reuses an existing instance.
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
    // Activity - Seaman category
    [Activity(Label = "Seaman", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_SeamanNews : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Seaman";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_seaman);
            
            // Runs after the clear and inflate so the base version sees the seaman items.
            // InflateMenu appends, so skipping Clear would duplicate them.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.allNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNews));
            // Each ID must be in bottom_seaman, because a null from FindItem makes SetTitle throw.
            bottomNavigation.Menu.FindItem(Resource.Id.companyInfo).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.companyInfo));
            bottomNavigation.Menu.FindItem(Resource.Id.jobPosition).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.jobPosition));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // Every tab shares this category ID, resolved on each call.
            string catID = NewsUtility.GetCategoryIDFromSlug("seaman");

            switch (id)
            {
                case Resource.Id.allNews:
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;

                case Resource.Id.companyInfo:
                    // The tag ID is looked up only when this tab is chosen, and it goes in the
                    // third argument while the news type stays empty.
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("company-info"), "posted_at");
                    break;

                case Resource.Id.jobPosition:
                    // This tab has the same shape as companyInfo, with the job tag instead.
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("job"), "posted_at");
                    break;

                default:
                    // Unlisted IDs show the untagged category list, as allNews does.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // This guard returns only if newInstance gives null. Replace is committed without a
            // back-stack entry, so Back does not restore the previous tab.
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
