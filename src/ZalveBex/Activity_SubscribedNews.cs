/*
 * Builds the Subscriptions screen on Activity_BaseCategory by overriding the subtitle, bottom-menu
 * and fragment hooks. Its three tabs open three different fragment types, each created without
 * arguments. The news category, looked up by slug, is used only for IDs outside the menu. Whatever
 * fragment is chosen replaces the content of fragment_container. Titles are applied by ID after
 * bottom_subscriptions is inflated. No LaunchMode is set, so the default standard mode applies.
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
    // Activity - Subscribed news and all categories
    [Activity(Label = "Subscriptions")]
    public class Activity_SubscribedNews : Activity_BaseCategory
    {
        // Apply toolbar's title
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Subscriptions";
        }

        // Inflate bottom navigation menu
        protected override void InflateBottomNavigationBarMenu()
        {
            // Clear bottom navigation bar's menu
            bottomNavigation.Menu.Clear();

            // Inflate new bottom navigation bar menu
            bottomNavigation.InflateMenu(Resource.Menu.bottom_subscriptions);
            
            // The base version runs after the subscription items are inflated. Clear prevents
            // duplicates, because InflateMenu adds to the current menu.
            base.InflateBottomNavigationBarMenu();
        }

        // Apply bottom nav texts
        protected override void ApplyBottomBarTexts()
        {
            // Update bottom bar texts
            bottomNavigation.Menu.FindItem(Resource.Id.subscribedNews).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.subscribedNews));
            // Each ID must exist in bottom_subscriptions, or FindItem returns null and SetTitle
            // throws.
            bottomNavigation.Menu.FindItem(Resource.Id.allNewsTypes).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allNewsTypes));
            bottomNavigation.Menu.FindItem(Resource.Id.allCategories).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.allCategories));
        }

        // Load appropriate fragment
        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            // This ID is looked up on every call but is read only in the default branch.
            string catID = NewsUtility.GetCategoryIDFromSlug("news");

            switch (id)
            {
                case Resource.Id.subscribedNews:
                    // None of the three tab fragments takes a category, type or tag argument,
                    // unlike Fragment_News.
                    fragment = Fragment_News_Subscriptions.newInstance();
                    break;

                case Resource.Id.allNewsTypes:
                    fragment = Fragment_NewsTypes.newInstance();
                    break;

                case Resource.Id.allCategories:
                    fragment = Fragment_CategoryNews.newInstance();
                    break;
                default:
                    // Any unlisted ID shows a plain Fragment_News list for the news category,
                    // sorted by posted_at.
                    fragment = Fragment_News.newInstance("", catID, "", "posted_at");
                    break;
            }

            // Since each branch assigns, an early return happens only when a newInstance call
            // returns null. Replace is committed without a back-stack entry.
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
