/*
 * Shows the current user's name, email and profile picture and handles logging out. OnCreateView
 * inflates the layout once into the inherited view field, then on every call ApplyDetails re-finds
 * the views and refills them from GlobalVariables.User and PR_User. Logging out is a chain: the
 * logout button opens a confirmation box tagged with code 2, the positive button shows a progress
 * HUD and calls PR_User.Logout, and callbackLogout clears the saved user on the UI thread and
 * starts Activity_Login whether or not the server call succeeded.
 */
using System;
using Square.Picasso;
using RestSharp;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using Quadevel;

namespace ZalveBex
{
	public class Fragment_UserProfile : Fragment_Base
	{
		private TextView txtName;
		private TextView txtEmail;
		private TextView txtPassword;
		private TextView btnLogout;
		private ImageView imgProfile;
		private LayoutInflater inflater;

		public static Fragment_UserProfile newInstance()
		{
			Fragment_UserProfile fragment = new Fragment_UserProfile();
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			// The view is inflated only on the first call and reused afterwards; ApplyDetails
			// still runs every time so the text reflects the current user.
			if (view == null)
			{
				this.inflater = inflater;

				base.OnCreateView(inflater, container, savedInstanceState);

				// Use this to return your custom view for this Fragment
				view = inflater.Inflate(Resource.Layout.fragment_user_profile, container, false);
			}

			ApplyDetails();

			return view;
		}

		void ApplyDetails()
		{
			txtName = view.FindViewById<TextView>(Resource.Id.txtName);
			txtEmail = view.FindViewById<TextView>(Resource.Id.txtEmail);
			txtPassword = view.FindViewById<TextView>(Resource.Id.txtPassword);
			btnLogout = view.FindViewById<TextView>(Resource.Id.btnLogOut);

			txtName.Text = GlobalVariables.User.name;
			txtEmail.Text = GlobalVariables.User.email;
			btnLogout.Clickable = true;
			// Removing the handler before adding it keeps exactly one onLogout subscription, since
			// ApplyDetails runs on every OnCreateView against the same cached button.
			btnLogout.Click -= onLogout;
			btnLogout.Click += onLogout;

			imgProfile = view.FindViewById<ImageView>(Resource.Id.imgProfileAvatar);

			// Picasso shows pf_avatar while loading and pp_avatar if the load fails; with an empty
			// URL no load starts. Exceptions are only logged so the view is still returned.
			try
			{
				string profilePicURL = PR_User.ProfilePicture;
				if (!String.IsNullOrEmpty(profilePicURL))
				{
					Picasso.With(Activity)
					.Load(profilePicURL)
					.Placeholder(Resource.Drawable.pf_avatar)
					.Error(Resource.Drawable.pp_avatar)
					.Into(imgProfile);
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Error while loading image : " + ex);

			}
		}

		void onLogout(object sender, System.EventArgs args)
		{
			string logoutTitle = Utilities.GetTextForNative(Activity, Resource.String.logout);
			string logoutQuestion = Utilities.GetTextForNative(Activity, Resource.String.do_u_want_to_logout_);
			// Code 2 is the value HandlePositiveButtonClick checks to know this confirmation is
			// for logout.
			ShowMessageBox(logoutTitle, logoutQuestion, 2);
		}

		protected override void HandlePositiveButtonClick(object sender, DialogClickEventArgs e)
		{
			// Any other returnedCode skips logout and only runs the base handler.
			if (returnedCode == 2)
			{
				// The HUD is dismissed in callbackLogout, or closes on its own after
				// GlobalVariables.timedOut seconds.
				AndHUD.Shared.Show(Activity, null, -1, MaskType.Clear, TimeSpan.FromSeconds(GlobalVariables.timedOut), null, true, null);
				PR_User.Logout(callbackLogout);
			}
			base.HandlePositiveButtonClick(sender, e);
		}

		int callbackLogout(IRestResponse response)
		{
			// Wrapping the work in RunOnUiThread lets the HUD, toasts and activity start touch UI
			// from the UI thread, whichever thread delivers the callback.
			Activity.RunOnUiThread(() =>
			{
				AndHUD.Shared.Dismiss();
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					Toast.MakeText(Activity, "Logged out successfully!", ToastLength.Long).Show();
				}
				else
				{
					Toast.MakeText(Activity, response.ErrorMessage, ToastLength.Short).Show();
				}
				// The saved user is cleared and the login screen started even when the reply is
				// not OK, so the device ends up logged out locally either way.
				PR_Profile.User = "";
				PR_Profile.SaveUser();
				StartActivity(typeof(Activity_Login));
			});
			// The return value is constant and carries no result.
			return 0;
		}
	}
}
