/*
 * Reuses the whole Fragment_News screen, with its paging, clicks, likes and sharing, and changes
 * only which posts are loaded: the ones returned by PR_News.GetSavedNews.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Advexp.Settings;
using Android.Support.V7.Widget;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using Java.Lang;
using Android.Net;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Support.Design.BottomNavigation;
using AndroidHUD;
using Android.Graphics;

using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Quadevel;

namespace ZalveBex
{
	public class Fragment_News_Saved : Fragment_News
	{
		public static new Fragment_News_Saved newInstance()
		{
			Fragment_News_Saved fragment = new Fragment_News_Saved();
			return fragment;
		}

		protected override void LoadItems()
		{
			// The sort field is fixed to posted_at. order keeps its default of -1, because the
			// factory uses the parameterless constructor and no arguments are stored.
			PR_News.GetSavedNews("posted_at", order, curPageNo, noPerPage, callbackItems);
		}
	}
}
