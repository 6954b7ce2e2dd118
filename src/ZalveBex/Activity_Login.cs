using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using RestSharp;
using AndroidHUD;
using Quadevel;

namespace ZalveBex
{
    /// <summary>
    /// Sign-in screen: e-mail and password are sent to the server; a good pair opens the home
    /// screen, anything else shows a toast and keeps this screen.
    /// </summary>
    [Activity(Label = "Sign In", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
    Icon = ("@drawable/Icon"))]
    public class Activity_Login : BaseActivity
    {
        EditText txtEmail;
        EditText txtPassword;
        Button btnSignIn;

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.activity_login;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // AddAppDetails reads the device id through the telephony service set up here.
            Utilities.InitialiseTelephonyService(this);

            txtEmail = FindViewById<EditText>(Resource.Id.txtEmail);
            txtPassword = FindViewById<EditText>(Resource.Id.txtPassword);
            btnSignIn = FindViewById<Button>(Resource.Id.btnSignIn);

            btnSignIn.Click += onSignIn;
        }

        void onSignIn(object sender, EventArgs args)
        {
            string email = txtEmail.Text.Trim();
            string password = txtPassword.Text;

            if (String.IsNullOrEmpty(email) || String.IsNullOrEmpty(password))
            {
                Toast.MakeText(this, "Please enter your e-mail and password", ToastLength.Short).Show();
                return;
            }

            AndHUD.Shared.Show(this, null, -1, MaskType.Clear, TimeSpan.FromSeconds(GlobalVariables.timedOut));
            PR_User.Authenticate(email, password, callbackAuthenticate);
        }

        /// <summary>
        /// Runs after PR_User has stored the user and token on success; may be called off the UI
        /// thread.
        /// </summary>
        int callbackAuthenticate(IRestResponse response)
        {
            this.RunOnUiThread(() =>
            {
                AndHUD.Shared.Dismiss();

                if (response.StatusCode == System.Net.HttpStatusCode.OK && PR_User.LoggedIn)
                {
                    StartActivity(typeof(Activity_Main));
                    Finish();
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    Toast.MakeText(this, "Wrong e-mail or password", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "Could not sign in, please try again", ToastLength.Long).Show();
                }
            });

            return 0;
        }
    }
}
