/*
 * Holds two profile activities that use the same v_profile layout. Activity_UserProfile_Backup
 * fills name and email from GlobalVariables.User and offers logout behind a confirmation dialog.
 * Dialog code 2 sends the OK button to PR_User.Logout, whose callback clears the stored user and
 * opens the login screen whatever the server answered. Activity_UserProfile instead sets up a
 * toolbar and a bottom bar that swap the profile, liked news and saved news fragments into
 * fragment_container, and it closes on the home button.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Advexp;
using Square.Picasso;
using Android.Content.Res;
using Android.Text;
using Android.Graphics;

using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using static Android.Support.Design.Widget.TabLayout;
using RestSharp;
using Newtonsoft.Json.Linq;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Quadevel;

namespace ZalveBex
{
    [Activity(Label = "User Profile", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
    Icon = ("@drawable/Icon"))]
    public class Activity_UserProfile_Backup : BaseActivity
    {

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.v_profile;
            }
        }

        TextView txtName;

        TextView txtEmail;
        TextView txtPassword;
        TextView btnLogout;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ApplyDetails();
        }

        /// <summary>
        /// Reads GlobalVariables.User directly, so this screen expects a logged-in user by the time
        /// OnCreate runs.
        /// </summary>
        private void ApplyDetails()
        {
            txtName = FindViewById<TextView>(Resource.Id.txtName);
            txtEmail = FindViewById<TextView>(Resource.Id.txtEmail);
            txtPassword = FindViewById<TextView>(Resource.Id.txtPassword);
            btnLogout = FindViewById<TextView>(Resource.Id.btnLogout);

            txtName.Text = GlobalVariables.User.name;
            txtEmail.Text = GlobalVariables.User.email;

            btnLogout.Clickable = true;
            btnLogout.Click += onLogout;
        }

        /// <summary>
        /// Passes code 2 so HandlePositiveButtonClick can recognise this confirmation; BaseActivity
        /// keeps the code in returnedCode until either button resets it to 0.
        /// </summary>
        void onLogout(object sender, EventArgs args)
        {
            string str_Message = Utilities.GetTextForNative(this, Resource.String.are_you_sure_to_logout);
            string str_Message_Eng = Utilities.GetTextForNative(this, Resource.String.are_you_sure_to_logout_eng);

            ShowMessageBox(str_Message, str_Message_Eng, 2);
        }

        protected override void HandlePositiveButtonClick(object sender, DialogClickEventArgs e)
        {
            // The code has to be checked before the base call, because
            // base.HandlePositiveButtonClick resets returnedCode to 0 and dismisses the dialog.
            if (returnedCode == 2)
            {
                // The HUD blocks the screen until callbackLogout dismisses it or
                // GlobalVariables.timedOut seconds pass.
                AndroidHUD.AndHUD.Shared.Show(this, maskType: AndroidHUD.MaskType.Clear, timeout: TimeSpan.FromSeconds(GlobalVariables.timedOut));

                PR_User.Logout(callbackLogout);
            }
            base.HandlePositiveButtonClick(sender, e);

        }

        /// <summary>
        /// Runs its work on the UI thread. Success shows a long toast, and failure shows a short
        /// one with the RestSharp error message. In both cases the saved user is emptied and saved,
        /// and the login screen opens, so the local logout completes even when the server call
        /// fails.
        /// </summary>
        int callbackLogout(RestSharp.IRestResponse response)
        {
            this.RunOnUiThread(() =>
            {
                AndroidHUD.AndHUD.Shared.Dismiss();

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Toast.MakeText(this, "Logged out successfully!", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, response.ErrorMessage, ToastLength.Short).Show();
                }

                PR_Profile.User = "";
                PR_Profile.SaveUser();

                StartActivity(typeof(Activity_Login));

            });

            return 0;
        }
    }

    [Activity(Label = "User Profile", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
    Icon = ("@drawable/Icon"))]
    public class Activity_UserProfile : BaseActivity
    {
        private BottomNavigationView bottomNavigation;

        protected Fragment_UserProfile fragmentUserProfile;
        protected Fragment_News fragmentLikes;
        protected Fragment_News fragmentSaved;

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.v_profile;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The theme must be set before base.OnCreate inflates the layout, or it would not
            // apply to the views.
            this.SetTheme(Resource.Style.AppTheme_NoActionBar);
            base.OnCreate(savedInstanceState);

            // This only affects an action bar BaseActivity already adopted; the toolbar_main
            // toolbar below replaces it if present.
            if (SupportActionBar != null)
            {
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu_24dp);
                SupportActionBar.Title = "QUADEVEL";
                SupportActionBar.Subtitle = "User Profile";
            }

            Utilities.InitialiseTelephonyService(this);

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_main);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            bottomNavigation = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation);

            bottomNavigation.NavigationItemSelected += BottomNavigation_NavigationItemSelected;

            ApplyBottomBarTexts();

            if (refresher != null)
            {
                refresher.Enabled = false;
            }

            // No menu item has id 0, so the default branch shows the profile fragment first.
            LoadFragment(0);
        }

        protected void ApplyBottomBarTexts()
        {
            bottomNavigation.Menu.FindItem(Resource.Id.user_profile).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_user_profile));
            bottomNavigation.Menu.FindItem(Resource.Id.liked_news).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_liked_news));
            bottomNavigation.Menu.FindItem(Resource.Id.saved_news).SetTitle(Utilities.GetTextForNativeJava(this, Resource.String.bottom_bar_saved_news));
        }

        private void BottomNavigation_NavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
        {
            LoadFragment(e.Item.ItemId);
        }

        /// <summary>
        /// Each pick builds a new fragment and replaces the container's current one.
        /// </summary>
        private void LoadFragment(int id)
        {
            Android.Support.V4.App.Fragment fragment = null;

            switch (id)
            {
                case Resource.Id.user_profile:
                    fragment = Fragment_UserProfile.newInstance();
                    break;

                case Resource.Id.liked_news:
                    fragment = Fragment_News_Likes.newInstance();
                    break;

                case Resource.Id.saved_news:
                    fragment = Fragment_News_Saved.newInstance();
                    break;

                default:
                    fragment = Fragment_UserProfile.newInstance();
                    break;
            }

            if (fragment == null)
            {
                return;
            }

            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.fragment_container, fragment);
            transaction.Commit();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home here finishes the activity and returns to the previous screen, unlike the main
            // screen where it opens the drawer.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }

}
