/*
 * Supplies the Lifestyles version of a category screen by overriding hooks of
 * Activity_BaseCategory. It sets the toolbar subtitle, swaps in its own bottom navigation menu and
 * item titles, and maps each bottom bar item to a Fragment_News for one category slug. That
 * fragment then replaces the content of fragment_container.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;

using Android.Support.V4.View;
using Quadevel;

namespace ZalveBex
{
    [Activity(Label = "Lifestyles", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
    Icon = ("@drawable/Icon"))]
    public class Activity_Lifestyles : Activity_BaseCategory
    {
        protected override void ApplyToolbarTitle()
        {
            SupportActionBar.Subtitle = "Lifestyles";
        }

        protected override void InflateBottomNavigationBarMenu()
        {
            // Clearing first keeps InflateMenu from adding the lifestyles items next to any items
            // already in the menu.
            bottomNavigation.Menu.Clear();
            bottomNavigation.InflateMenu(Resource.Menu.bottom_navigation_lifestyles);

            base.InflateBottomNavigationBarMenu();
        }

        protected override void ApplyBottomBarTexts()
        {
            bottomNavigation.Menu.FindItem(Resource.Id.lifestyles).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.lifestyles_all_title));
            bottomNavigation.Menu.FindItem(Resource.Id.food).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.foods_title));

            bottomNavigation.Menu.FindItem(Resource.Id.health).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.health_title));
        }

        protected override void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            switch (id)
            {
                case Resource.Id.lifestyles:
                    fragment = Fragment_News.newInstance("", NewsUtility.GetCategoryIDFromSlug("lifestyle"));
                    break;

                case Resource.Id.food:
                    fragment = Fragment_News.newInstance("", NewsUtility.GetCategoryIDFromSlug("food"));
                    break;

                case Resource.Id.health:
                    // Health differs from the other tabs: it passes two extra arguments, an empty
                    // string and "view_count", to newInstance.
                    fragment = Fragment_News.newInstance("", NewsUtility.GetCategoryIDFromSlug("health"), "", "view_count");
                    break;

                // Any unmatched id falls back to the lifestyle category, so the screen shows the
                // same list as the lifestyles item.
                default:
                    fragment = Fragment_News.newInstance("", NewsUtility.GetCategoryIDFromSlug("lifestyle"));
                    break;
            }

            // Every branch assigns a fragment, so this returns early only if newInstance itself
            // yields null.
            if (fragment == null)
            {
                return;
            }

            var transaction = SupportFragmentManager.BeginTransaction();
            // Replace removes whatever fragment the container held, so each switch shows a freshly
            // built fragment rather than a reused one.
            transaction.Replace(Resource.Id.fragment_container, fragment);
            transaction.Commit();
        }

        
    }
}
