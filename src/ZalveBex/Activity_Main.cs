/*
 * Hosts the home screen. After BaseActivity sets the layout, OnCreate wires a navigation drawer, a
 * bottom navigation bar and the drawer header, requests user info and mobile advertisements, and
 * shows the local news list. Picks on the bottom bar replace the fragment in fragment_container
 * with a Fragment_News for a news type and category, while drawer picks, toolbar items and search
 * start other activities. The drawer header is refreshed from GlobalVariables.User whenever the
 * drawer slides or the home button opens it. The advertisement callback refills
 * GlobalVariables.mobileAdvertisements on the UI thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.View;
using Newtonsoft.Json.Linq;

using RestSharp;
using Square.Picasso;
using ImageViews.Rounded;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;

using static Android.Support.Design.Widget.BottomNavigationView;
using Android.Support.V7.Widget;
using Quadevel;

namespace ZalveBex
{
    /// <summary>
    /// The intent filter lets VIEW intents and the custom action reach this activity for browsable
    /// URIs with scheme quadevel and host open; with SingleTask an existing instance is reused
    /// rather than stacked.
    /// </summary>
    [Activity(Label = "Quadevel", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
        Icon = ("@drawable/Icon"))]
    [IntentFilter(new[] { Android.Content.Intent.ActionView, "com.NorlaTor.Quadevel.MESSAGE" },
                      Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
                      DataScheme = "quadevel",
                      DataHost = "open")]
    public class Activity_Main : BaseActivity
    {
        private DrawerLayout drawerLayout;
        private NavigationView navigationView;

        private RoundedImageView imgProfile;
        private TextView txtName, txtEmail, txtStatus;
        private View headerLayout;

        Boolean doubleBackToExitPressedOnce = false;

        private Android.Support.Design.Widget.BottomNavigationView bottomNavigation;

        protected Fragment_News fragmentLocal;
        protected Fragment_News fragmentInternational;
        protected Fragment_News fragmentPopular;
        protected Fragment_News fragmentTrendings;
        protected Fragment_News fragmentFeeds;

        private Android.Support.V7.Widget.SearchView searchView;

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.activity_main;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The theme is set before base.OnCreate calls SetContentView, because a theme applied
            // after inflation does not restyle views already created.
            this.SetTheme(Resource.Style.AppTheme_NoActionBar);
            base.OnCreate(savedInstanceState);

            Utilities.InitialiseTypeFace();

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            // DrawerSlide fires repeatedly while the drawer moves, so the header texts are
            // rewritten on each step; a login or logout elsewhere shows the next time the drawer
            // is pulled open.
            drawerLayout.DrawerSlide += (sender, e) =>
            {
                CheckProfile();

            };

            // This runs before the toolbar_main toolbar is adopted below, so it targets any action
            // bar BaseActivity set up from Resource.Id.toolbar; if there was none,
            // SupportActionBar is null and this is skipped.
            if (SupportActionBar != null)
            {
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu_24dp);
                SupportActionBar.Title = "QUADEVEL";
                SupportActionBar.Subtitle = "Home";
            }

            Utilities.InitialiseTelephonyService(this);

            // A toolbar with id toolbar_main, if the layout has one, becomes the support action
            // bar in place of any set earlier.
            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_main);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                // The home button shows the menu indicator; OnOptionsItemSelected opens the
                // drawer with it.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            bottomNavigation = FindViewById<Android.Support.Design.Widget.BottomNavigationView>(Resource.Id.bottom_navigation);

            bottomNavigation.NavigationItemSelected += BottomNavigation_NavigationItemSelected;

            ApplyBottomBarTexts();

            navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);//From activity_main.xml

            //for icon and its text in front of each item
            navigationView.ItemIconTintList = null;
            navigationView.SetItemTextAppearance(Resource.Style.NavigationViewStyle);

            //Inflates the header view, which is the first child.
            headerLayout = navigationView.InflateHeaderView(Resource.Layout.activity_main_header);//Inflates the header designed in activity_main_header.xml

            //Setting Header realted items i.e. Cklicking over it will take us to profile page
            SetupNavigationHeaderItems(navigationView);


            #region NavigationItems

            // Marking the item checked keeps it highlighted in the drawer. Each listed id opens a
            // separate activity through ListItemClicked, and an id not listed only closes the
            // drawer.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);

                switch (e.MenuItem.ItemId)
                {
                    case Resource.Id.music_event:
                        ListItemClicked(NavigationItemType.MusicEvents);
                        break;

                    case Resource.Id.game:
                        ListItemClicked(NavigationItemType.Games);
                        break;

                    case Resource.Id.movie:
                        ListItemClicked(NavigationItemType.Movies);
                        break;

                    case Resource.Id.travel:
                        ListItemClicked(NavigationItemType.Travels);
                        break;

                    case Resource.Id.lifestyle:
                        ListItemClicked(NavigationItemType.Lifestyles);
                        break;

                    case Resource.Id.sport:
                        ListItemClicked(NavigationItemType.Sports);
                        break;

                    case Resource.Id.technology:
                        ListItemClicked(NavigationItemType.Technologies);
                        break;

                    case Resource.Id.seaman:
                        ListItemClicked(NavigationItemType.Seaman);
                        break;

                    case Resource.Id.horror:
                        ListItemClicked(NavigationItemType.Horror);
                        break;

                    case Resource.Id.subscribed_news:
                        ListItemClicked(NavigationItemType.SubscribedNews);
                        break;
                }

                drawerLayout.CloseDrawers();//To close the drawer layout
            };

            #endregion

            // Pull to refresh is switched off on this screen, matching the empty RefreshView
            // override below.
            if (refresher != null)
            {
                refresher.Enabled = false;
            }

            PR_User.GetUserInfo();

            // The reply is handled in callbackMobileAdvertisements, which replaces the shared
            // advertisement list only on success.
            PR_MobileAdvertisement.GetAdvertisements("", "updated_at", -1, 0, 10, callbackMobileAdvertisements);

            // No menu item has id 0, because Android resource ids are never 0, so LoadFragment
            // takes its default branch and shows local news on first launch.
            LoadFragment(0);

        }

        #region bottomNavigationBar

        protected void ApplyBottomBarTexts()
        {
            bottomNavigation.Menu.FindItem(Resource.Id.local_news).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_local_news));
            bottomNavigation.Menu.FindItem(Resource.Id.international_news).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_international_news));
            bottomNavigation.Menu.FindItem(Resource.Id.popular_news).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_popular_news));
        }

        private void BottomNavigation_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            LoadFragment(e.Item.ItemId);
        }

        // Builds a new Fragment_News for the chosen tab and swaps it into fragment_container.
        // Local and international differ only in the news type id. Popular passes an empty type id
        // plus two extra arguments, an empty string and "view_count".
        private void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            switch (id)
            {
                case Resource.Id.local_news:
                    fragment = Fragment_News.newInstance(NewsUtility.GetNewsTypeIDFromSlug("local"), NewsUtility.GetCategoryIDFromSlug("news"));
                    break;

                case Resource.Id.international_news:
                    fragment = Fragment_News.newInstance(NewsUtility.GetNewsTypeIDFromSlug("international"), NewsUtility.GetCategoryIDFromSlug("news"));
                    break;

                case Resource.Id.popular_news:
                    fragment = Fragment_News.newInstance("", NewsUtility.GetCategoryIDFromSlug("news"), "", "view_count");
                    break;

                // Unmatched ids, including the 0 passed from OnCreate, fall back to local news,
                // the same as the local_news item.
                default:
                    fragment = Fragment_News.newInstance(NewsUtility.GetNewsTypeIDFromSlug("local"), NewsUtility.GetCategoryIDFromSlug("news"));
                    break;
            }

            // Every branch assigns a fragment, so this returns early only if newInstance itself
            // yields null.
            if (fragment == null)
            {
                return;
            }

            var transaction = SupportFragmentManager.BeginTransaction();
            // Replace drops the previous tab's fragment, so switching back rebuilds the list
            // instead of restoring the old instance.
            transaction.Replace(Resource.Id.fragment_container, fragment);
            transaction.Commit();
        }

        #endregion

        // Does nothing; since OnCreate disables the refresher, the swipe that would call this
        // through BaseActivity is off.
        protected override void RefreshView()
        {

        }

        // Looks up the header views inside headerLayout, so OnCreate must call it after
        // InflateHeaderView assigns that field. CheckProfile then writes into the views it found,
        // and the DrawerSlide handler relies on them being set.
        void SetupNavigationHeaderItems(NavigationView navigationView)
        {
            imgProfile = headerLayout.FindViewById<RoundedImageView>(Resource.Id.imgProfile);
            txtName = headerLayout.FindViewById<TextView>(Resource.Id.txtName);
            txtEmail = headerLayout.FindViewById<TextView>(Resource.Id.txtEmail);
            txtStatus = headerLayout.FindViewById<TextView>(Resource.Id.txtStatus);
            txtStatus.Click += TxtStatus_Click;

            ApplyTexts();
            CheckProfile();

            //Setting profile image
            try
            {
                // Picasso loads the URL asynchronously, showing ic_image while loading and if
                // loading fails. The catch covers only errors thrown while starting the request,
                // which are logged. A null or empty picture leaves the view as the layout drew it.
                string imageName = PR_User.ProfilePicture;

                if (!string.IsNullOrEmpty(imageName))
                {
                    Picasso.With(this).Load(imageName).Placeholder(Resource.Drawable.ic_image).Error(Resource.Drawable.ic_image).Into(imgProfile);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error while loading image : " + ex.ToString());
            }

            imgProfile.Click += ImgProfile_Click;

        }

        private void TxtStatus_Click(object sender, EventArgs e)
        {
        }

        // The drawer is closed before the profile opens, so it is shut when the user comes back
        // here.
        private void ImgProfile_Click(object sender, EventArgs e)
        {
            drawerLayout.CloseDrawer(navigationView);

            StartActivity(typeof(Activity_UserProfile));
        }

        void ApplyTexts()
        {
            navigationView.Menu.FindItem(Resource.Id.music_event).SetTitle(Utilities.GetTextForNative(this, Resource.String.music_event_global));
            navigationView.Menu.FindItem(Resource.Id.game).SetTitle(Utilities.GetTextForNative(this, Resource.String.game_global));
            navigationView.Menu.FindItem(Resource.Id.movie).SetTitle(Utilities.GetTextForNative(this, Resource.String.movie_global));
            navigationView.Menu.FindItem(Resource.Id.travel).SetTitle(Utilities.GetTextForNative(this, Resource.String.travel_global));
            navigationView.Menu.FindItem(Resource.Id.lifestyle).SetTitle(Utilities.GetTextForNative(this, Resource.String.lifestyles_all_title));
            navigationView.Menu.FindItem(Resource.Id.sport).SetTitle(Utilities.GetTextForNative(this, Resource.String.sport_global));
            navigationView.Menu.FindItem(Resource.Id.technology).SetTitle(Utilities.GetTextForNative(this, Resource.String.technology_global));
            navigationView.Menu.FindItem(Resource.Id.horror).SetTitle(Utilities.GetTextForNative(this, Resource.String.horror_title));
            navigationView.Menu.FindItem(Resource.Id.seaman).SetTitle(Utilities.GetTextForNative(this, Resource.String.seaman));
            navigationView.Menu.FindItem(Resource.Id.subscribed_news).SetTitle(Utilities.GetTextForNative(this, Resource.String.subscribed_news_title));
        }

        // For a logged-in user, shows the name, the email and a fixed status. With
        // GlobalVariables.User null, only the name and status change, and txtEmail keeps whatever
        // text it had before.
        void CheckProfile()
        {
            if (GlobalVariables.User != null)
            {
                txtName.Text = GlobalVariables.User.name;
                txtEmail.Text = GlobalVariables.User.email;
                txtStatus.Text = "FREE USER";
            }
            else
            {
                txtName.Text = "Not Logged In";
                txtStatus.Text = "Not Available";
            }
        }

        // Clearing first keeps items from doubling when the menu is rebuilt. GetActionView returns
        // a plain View, so JavaCast is needed to reach the support SearchView and hook its submit
        // event.
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Clear();
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);

            var menuItemSearch = menu.FindItem(Resource.Id.menu_search);

            View actionView = MenuItemCompat.GetActionView(menuItemSearch);

            searchView = actionView.JavaCast<Android.Support.V7.Widget.SearchView>();

            searchView.QueryTextSubmit += OnSearch;

            return base.OnCreateOptionsMenu(menu);

        }

        // The query is handed over in the static GlobalVariables.searchQuery rather than in intent
        // extras, so it has to be stored before StartActivity runs.
        private void OnSearch(object sender, Android.Support.V7.Widget.SearchView.QueryTextSubmitEventArgs e)
        {
            GlobalVariables.searchQuery = e.Query;
            StartActivity(typeof(Activity_SearchNews));
        }

        // Each handled drawer entry starts its own activity on top of this one; an unknown type
        // starts nothing.
        private void ListItemClicked(NavigationItemType itemType)
        {
            Android.Support.V4.App.Fragment fragment = null;

            switch (itemType)
            {
                case NavigationItemType.MusicEvents:
                    StartActivity(typeof(Activity_Music));
                    break;

                case NavigationItemType.Games:
                    StartActivity(typeof(Activity_Games));
                    break;

                case NavigationItemType.Movies:
                    StartActivity(typeof(Activity_Movies));
                    break;

                case NavigationItemType.Travels:
                    StartActivity(typeof(Activity_Travels));

                    break;

                case NavigationItemType.Lifestyles:
                    StartActivity(typeof(Activity_Lifestyles));
                    break;

                case NavigationItemType.Sports:
                    StartActivity(typeof(Activity_Sports));
                    break;

                case NavigationItemType.Technologies:
                    StartActivity(typeof(Activity_Technologies));
                    break;

                case NavigationItemType.Seaman:
                    StartActivity(typeof(Activity_SeamanNews));
                    break;

                case NavigationItemType.Horror:
                    StartActivity(typeof(Activity_HorrorNews));
                    break;

                case NavigationItemType.SubscribedNews:
                    StartActivity(typeof(Activity_SubscribedNews));
                    break;

                default:
                    break;
            }

            if (fragment != null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, fragment);
                transaction.Commit();
            }
        }

        // The home button opens the drawer from the start edge and refreshes the header first. The
        // other two items open screens. Every case still falls through to the base handler, whose
        // result is returned.
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    drawerLayout.OpenDrawer(GravityCompat.Start);
                    CheckProfile();
                    break;

                case Resource.Id.menu_notifications:
                    StartActivity(typeof(Activity_Notifications));
                    break;

                case Resource.Id.profile_header_menu:
                    StartActivity(typeof(Activity_UserProfile));
                    break;

                default:
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }


        // Handles the reply to GetAdvertisements. It clears the refresh and loading flags at once,
        // then moves parsing onto the UI thread so the shared list is changed there. The returned
        // 0 does not depend on the outcome.
        protected int callbackMobileAdvertisements(RestSharp.IRestResponse response)
        {
            if (refresher != null)
            {
                refresher.Refreshing = false;
            }

            bLoading = false;

            this.RunOnUiThread(() =>
            {
                // Two checks must pass: the HTTP status must be OK, and the status code that
                // LoadDataArray reads from the body must be 200. Only then is the old list
                // cleared, so a failed request leaves the earlier advertisements in place.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Parse the response body. 
                    int statusCode = -1;
                    JArray data = PR_Resource.LoadDataArray(response.Content, out statusCode);

                    if (statusCode == 200)
                    {
                        GlobalVariables.mobileAdvertisements.Clear();

                        // Each element is treated as a JObject and becomes one
                        // PR_MobileAdvertisement, added in the order received.
                        foreach (JObject item in data)
                        {
                            PR_MobileAdvertisement advertisement = new PR_MobileAdvertisement(item);
                            GlobalVariables.mobileAdvertisements.Add(advertisement);
                        }
                    }
                    return;
                }
                else
                {
                    return;
                }
            });
            return 0;
        }
    }

}
