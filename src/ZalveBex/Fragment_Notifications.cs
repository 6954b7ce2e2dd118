/*
 * Lists notifications of one kind, chosen by a type string, with paging and a news-details screen
 * on tap. As in Fragment_News, the type is kept both in a field and in the arguments bundle, so a
 * re-created fragment restores it in OnCreate. LoadItems picks the matching PR_Notification loader
 * from type, and each page comes back to callbackItems. That callback appends the rows, or
 * replaces them on a refresh, and builds the adapter once. Tapping a row turns the notification's
 * embedded news into a PR_News and opens the details screen with it.
 */
using System;
using System.Collections.Generic;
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
using Android.Graphics;
using Android.Views.Animations;
using RecyclerViewAnimators.Animators;
using Android.Support.V7.Widget;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using Java.Lang;
using Fragment = Android.Support.V4.App.Fragment;
using System.Linq;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Support.Design.BottomNavigation;
using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;
using AndroidHUD;
using Advexp;
using Android.Animation;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;


using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using Quadevel;

namespace ZalveBex
{
	public class Fragment_Notifications : Fragment_Base
	{
		protected List<PR_Notification> items = new List<PR_Notification>();
		/// <summary>
		/// Only "public", "friends" and "my_feeds" select a loader; any other value, including the
		/// empty default, loads nothing.
		/// </summary>
		protected string type = "";
		protected string order_by = "updated_at";
		protected int order = -1;
		private Adapter_Notification adapter_Notification;
		private ICallbackManager callbackManager;
		/// <summary>
		/// Static, so each OnCreate replaces the one dialog shared by every instance.
		/// </summary>
		public static ShareDialog shareDialog;
		private FacebookCallback<Xamarin.Facebook.Share.SharerResult> shareCallback;

		public static Fragment_Notifications newInstance(string type)
		{
			Fragment_Notifications fragment = new Fragment_Notifications(type);

			return fragment;
		}

		/// <summary>
		/// The one the system calls when it re-creates the fragment; the type comes back from the
		/// arguments in OnCreate.
		/// </summary>
		public Fragment_Notifications()
		{
		}

		public Fragment_Notifications(string type = "")
		{
			this.type = type;
			Arguments = new Bundle();
			Arguments.PutString("type", type);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Arguments is null only when the parameterless constructor was called directly; type
			// then stays empty and no list loads.
			if (Arguments != null)
				type = Arguments.GetString("type");

			callbackManager = CallbackManagerFactory.Create();
			shareDialog = new ShareDialog(this);
			shareDialog.RegisterCallback(callbackManager, shareCallback);
		}

		protected override void LoadItems()
		{
			switch (type)
			{
				case "public":
					PR_Notification.GetPublicNotifications(order_by, order, curPageNo, noPerPage, callbackItems);
					break;
				case "friends":
					PR_Notification.GetFollowerNotifications(order_by, order, curPageNo, noPerPage, callbackItems);
					break;
				case "my_feeds":
					PR_Notification.GetMyNotifications(order_by, order, curPageNo, noPerPage, callbackItems);
					break;
				default:
					// No request is sent, so callbackItems never runs and the list stays empty.
					break;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (view == null)
			{
				base.OnCreateView(inflater, container, savedInstanceState);

				view = inflater.Inflate(Resource.Layout.fragment_news_list, container, false);

				viewItems = view.FindViewById<RecyclerView>(Resource.Id.list);
				viewItems.HasFixedSize = true;
				LinearLayoutManager layoutManager = new LinearLayoutManager(this.Activity);
				XamarinRecyclerViewOnScrollListener scrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
				scrollListener.LoadMoreEvent += onLoadMore;
				viewItems.SetLayoutManager(layoutManager);
				viewItems.AddOnScrollListener(scrollListener);

				var animator = new SlideInUpAnimator(new OvershootInterpolator(1f));
				viewItems.SetItemAnimator(animator);

				refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
				if (refresher != null)
				{
					refresher.Enabled = false;
					refresher.SetDistanceToTriggerSync(300);
					refresher.SetCameraDistance(100);
					refresher.Refresh += (sender, e) =>
					{
						OnRefresh(true);
					};
				}
				OnRefresh(true);
				MessengingSystem.refreshEvent += OnRefresh;

			}
			else
			{
				OnRefresh(true);

			}

			return view;
		}

		private void onLoadMore(object sender, EventArgs args)
		{
			if (bNoDataLeft)
				return;
			LoadMorePage();
		}

		protected override void ItemClicked(object sender, int position)
		{
			// A new PR_News is built from the notification's news data, so the details screen gets
			// a news object rather than the notification.
			GlobalVariables.news = new PR_News(items[position].news);
			base.Activity.StartActivity(typeof(Activity_NewsDetails));
		}

		protected override int callbackItems(IRestResponse response)
		{
			AndHUD.Shared.Dismiss();
			if (refresher != null)
				refresher.Refreshing = false;
			bLoading = false;
			Activity?.RunOnUiThread(() =>
			{
				// As in Fragment_News, both the HTTP status and the body status read by
				// LoadDataArray must be 200 before items changes. For example, a refresh returning
				// 5 notifications clears items and leaves 5 rows, while a load-more page adds its
				// 5 after the rows already there.
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					int statusCode = -1;
					JArray array = PR_Resource.LoadDataArray(response.Content, out statusCode);

					if (statusCode == 200)
					{
						if (bRefreshed)
						{
							items.Clear();
						}
						bLoadedFromCache = false;
						foreach (JObject data in array)
						{
							PR_Notification obj = new PR_Notification(data);

							items.Add(obj);
						}

						if (adapter_Notification == null)
						{
							adapter_Notification = new Adapter_Notification(items);
							adapter_Notification.ItemClick += ItemClicked;
							viewItems.SetAdapter(adapter_Notification);
							// The decoration is added once, together with the adapter, so margins
							// don't stack on later pages.
							viewItems.AddItemDecoration(new RecyclerViewMargin(20));
						}
						adapter_Notification.NotifyDataSetChanged();

						if (array.Count <= 0)
						{
							// An empty page ends paging: onLoadMore returns early while this flag
							// is set.
							bNoDataLeft = true;
						}
						bLoading = false;
					}
				}
			});
			return 0;
		}
	}
}
