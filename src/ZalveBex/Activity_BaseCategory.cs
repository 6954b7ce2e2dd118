/*
 * Sets up a news-list activity with a toolbar and bottom navigation, passes each navigation
 * selection to an overridable fragment loader, and fills a shared news list from REST responses.
 * OnCreate calls the virtual subtitle and bottom-bar hooks in turn, then loads fragment 0.
 * callbackItems parses a response on the UI thread, builds the adapter once and wires its click
 * events. Those handlers look up items by position and either open a detail screen or send a like.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.OS;
using RestSharp;
using Android.Support.Design.Widget;

using AndroidHUD;
using Square.Picasso;
using Newtonsoft.Json.Linq;

using Quadevel;

namespace ZalveBex
{
	public class Activity_BaseCategory : BaseActivity
	{
		protected BottomNavigationView bottomNavigation;

		protected Fragment_News fragmentNews01;
		protected Fragment_News fragmentNews02;
		protected Fragment_News fragmentNews03;

		protected List<PR_News> items = new List<PR_News>();
		private Adapter_News adapter_News;

		protected override int LayoutResource
		{
			get { return Resource.Layout.Activity_Main; }
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Android applies a theme only to views inflated after SetTheme, so it comes before
			// base.OnCreate.
			this.SetTheme (Resource.Style.QuadevelTheme);
			base.OnCreate (savedInstanceState);

			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar);
			if (toolbar != null) {
				SetSupportActionBar (toolbar);
				SupportActionBar.SetDisplayHomeAsUpEnabled (true);
				SupportActionBar.SetHomeButtonEnabled (true);
				SupportActionBar.Title = "QUADEVEL";
				ApplyToolbarTitle ();	// subtitle
			}

			bottomNavigation = FindViewById<BottomNavigationView> (Resource.Id.navigation);
			InflateBottomNavigationBarMenu ();

			bottomNavigation.NavigationItemSelected += BottomNavigation_NavigationItemSelected;

			// Pull-to-refresh is turned off here.
			if (refresher != null) {
				refresher.Enabled = false;
			}

			// Starts with fragment 0; later selections pass the tapped menu item's ID instead.
			LoadFragment (0);
		}

		protected virtual void ApplyToolbarTitle()
		{
			SupportActionBar.Subtitle = "Default";
		}

		/// <summary>
		/// By default only the bar texts are applied; overrides that replace this must call
		/// ApplyBottomBarTexts themselves.
		/// </summary>
		protected virtual void InflateBottomNavigationBarMenu(){
			ApplyBottomBarTexts ();
		}

		protected virtual void ApplyBottomBarTexts()
		{
		}

		void BottomNavigation_NavigationItemSelected (object sender, BottomNavigationView.NavigationItemSelectedEventArgs e)
		{
			LoadFragment (e.Item.ItemId);
		}

		protected virtual void LoadFragment (int id){
		}

		protected override void LoadItems ()
		{
			base.LoadItems ();
		}


		protected override void RefreshView ()
		{
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case Android.Resource.Id.Home:
				this.Finish ();
				return true;
			}
			return base.OnOptionsItemSelected (item);
		}

		/// <summary>
		/// Dismisses the HUD and clears the loading flags before parsing, so they reset even when
		/// the response fails; the return value is always 0.
		/// </summary>
		protected virtual int callbackItems(IRestResponse response){
			AndHUD.Shared.Dismiss (null);

			if (refresher != null) {
				refresher.Refreshing = false;
			}
			bLoading = false;

			RunOnUiThread (() => {
				if(response.StatusCode == System.Net.HttpStatusCode.OK){
					int statusCode = -1;
					JArray array = PR_Resource.LoadDataArray(response.Content, out statusCode);
					if(statusCode == 200){
						// Clears only on the first page with new data: curPageNo 0 and 5 results
						// replaces the list, curPageNo 2 appends, and an empty result keeps the
						// old items.
						if(array.Count > 0 && curPageNo <= 0)
							items.Clear();

						foreach(JObject jobj in array){
							PR_News news = new PR_News(jobj);
							items.Add(news);
						}

						// The adapter is created once and its events are subscribed once; later
						// pages only notify it of changes.
						if(adapter_News == null){
							adapter_News = new Adapter_News(items, this);

							adapter_News.ItemClick += ItemClicked;
							adapter_News.OnMoreClicked += OnMoreClicked;
							adapter_News.OnLikeClicked += OnLikeClicked;
							adapter_News.OnShareClicked += OnShareClicked;
							adapter_News.OnCommentClicked += OnCommentClicked;
							viewItems.SetAdapter (adapter_News);
						}

						adapter_News.NotifyDataSetChanged ();

						// An empty page marks the end, which stops onLoadMore from requesting
						// further pages.
						if(array.Count <= 0)
							bNoDataLeft = true;

						bLoading = false;
						return;
					}
				}
			});
			return 0;
		}

		/// <summary>
		/// Shows a toast only on HTTP OK; any other status gives no feedback.
		/// </summary>
		protected int callbackSocial(IRestResponse response){
			AndHUD.Shared.Dismiss (null);

			RunOnUiThread (() => {
				if(response.StatusCode == System.Net.HttpStatusCode.OK){
					Toast.MakeText (this, "Success", ToastLength.Short).Show();
				}
			});
			return 0;
		}

		void onLoadMore (object sender, EventArgs args)
		{
			if (bNoDataLeft) {
				return;
			}
			LoadMorePage ();
		}

		protected virtual void ItemClicked(object sender, int position){
			// Stores the chosen item in GlobalVariables.news before starting the details activity.
			GlobalVariables.news = items[position];
			StartActivity (typeof(Activity_NewsDetails));
		}

		protected virtual void OnMoreClicked(object sender, int position) {
			GlobalVariables.news = items[position];
			StartActivity (typeof(Activity_NewsDetails));
		}

		protected virtual void OnLikeClicked(object sender, int position){
			PR_News item = items[position];
			string id = item.my_id;
			// Sends a like by the item's my_id; the reply is handled by callbackSocial.
			PR_News.LikeNews(id, callbackSocial);
		}

		protected virtual void OnShareClicked(object sender, int position){
			PR_News item = items[position];
		}

		protected virtual void OnCommentClicked(object sender, int position){
			GlobalVariables.news = items[position];
			StartActivity (typeof(Activity_Comments));
		}
	}
}
