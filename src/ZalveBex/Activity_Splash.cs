/*
 * Runs first at launch. It initialises the Facebook SDK, loads the saved PR_Profile settings, and
 * resets the profile when no font type was stored. It then opens the main screen for a logged-in
 * user and the login screen otherwise. NoHistory drops the splash from the back stack, so Back
 * from either screen does not return here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

using Xamarin.Facebook;
using Advexp;
using Android.Content.PM;
using Quadevel;

namespace ZalveBex
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, NoHistory = true)]
    public class Activity_Splash : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            FacebookSdk.SdkInitialize(ApplicationContext);

            Settings<PR_Profile>.LoadSettings();
            GlobalVariables.facebookInitialised = true;

            if(PR_Profile.FontType == null)
            {
                PR_Profile.Reset();
            }

            if (PR_User.LoggedIn)
            {
                StartActivity(typeof(Activity_Main));
            }
            else
            {
                StartActivity(typeof(Activity_Login));
            }
        }
    }
}
