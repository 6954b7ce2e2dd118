/*
 * Builds the Sports screen on Activity_BaseCategory by overriding the subtitle, bottom-menu and
 * fragment hooks. Each tab shows the sports category through Fragment_News, filtered by one tag
 * looked up by slug: football, tennis or boxing. The chosen fragment replaces the content of
 * fragment_container. Titles are set by ID after bottom_sport is inflated. SingleTask launch mode
 * keeps a single instance.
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
    // Activity - Sports category
    [Activity(Label = "Sports", MainLauncher = false, Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTask)]
    public class Activity_Sports : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Sports";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_sport);
            
            // Called after Clear and InflateMenu so the base version works on the sport items.
            // Without Clear, a repeat call would append duplicates.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.soccerNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.soccerNews));
            // FindItem returns null for an ID absent from bottom_sport, and SetTitle would then
            // throw.
            bottomNavigation.Menu.FindItem(Resource.Id.tennisNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.tennisNews));
            bottomNavigation.Menu.FindItem(Resource.Id.boxingNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.boxingNews));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // This category ID is shared by all branches, while each tag ID is resolved only
            // inside its own case.
            string catID = NewsUtility.GetCategoryIDFromSlug("sports");

            switch (id)
            {
                case Resource.Id.soccerNews:
                    // The soccerNews item maps to the football tag slug, passed in the third
                    // argument.
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("football"), "posted_at");
                    break;

                case Resource.Id.tennisNews:
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("tennis"), "posted_at");
                    break;

                case Resource.Id.boxingNews:
                    fragment = Fragment_News.newInstance("", catID, NewsUtility.GetTagIDFromSlug("boxing"), "posted_at");
                    break;
                // No tab shows the untagged category, so this full sports list appears only for an
                // ID not listed above.
                default:
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Each branch assigns, so this returns only when newInstance yields null. Otherwise
            // Replace swaps the fragment without adding a back-stack entry.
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
