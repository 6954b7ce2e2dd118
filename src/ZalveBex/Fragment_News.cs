/*
 * Lists news posts in a vertical list with paging and per-post actions. The filters are kept both
 * in fields and in the arguments bundle, so a copy the system re-creates through the parameterless
 * constructor gets them back in OnCreate. LoadItems sends the filters with the base class's page
 * counters to PR_News.GetNews, and every page comes back to callbackItems. That callback fills
 * items, adds one advertisement when one is available, and on the first successful page creates
 * the adapter and wires its click events to the handlers below. Sharing goes through the Facebook
 * share dialog made in OnCreate, and a successful share is then reported for the post held in
 * GlobalVariables.news.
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
	public class Fragment_News : Fragment_Base
	{
		/// <summary>
		/// Indexed by the position that each click handler receives. It is filled or cleared only
		/// in callbackItems, before the adapter is told to redraw.
		/// </summary>
		protected List<PR_News> items = new List<PR_News>();

		protected string news_type_id = "";
		protected string category_news_id = "";
		protected string tag_id = "";
		protected string order_by = "posted_at";
		protected int order = -1;
		private Adapter_News adapter_News;
		private ICallbackManager callbackManager;
		/// <summary>
		/// Static, so all instances, subclasses included, share one dialog. Each OnCreate replaces
		/// it with one bound to the newest fragment, and OnShareClicked always uses whichever
		/// dialog was made last.
		/// </summary>
		public static ShareDialog shareDialog;
		private FacebookCallback<Xamarin.Facebook.Share.SharerResult> shareCallback;

		public static Fragment_News newInstance(string news_type_id = "", string category_news_id = "", string tag_id = "", string order_by = "posted_at", int order = -1)
		{
			Fragment_News fragment = new Fragment_News(news_type_id, category_news_id, tag_id, order_by, order);

			return fragment;
		}

		/// <summary>
		/// The one the system calls when it re-creates the fragment; the filters come back from
		/// the arguments in OnCreate.
		/// </summary>
		public Fragment_News()
		{
		}

		public Fragment_News(string news_type_id = "", string category_news_id = "", string tag_id = "", string order_by = "posted_at", int order = -1)
		{
			this.news_type_id = news_type_id;
			this.category_news_id = category_news_id;
			this.tag_id = tag_id;
			this.order_by = order_by;
			this.order = order;
			Arguments = new Bundle();
			Arguments.PutString("news_type_id", news_type_id);
			Arguments.PutString("category_news_id", category_news_id);
			Arguments.PutString("tag_id", tag_id);
			Arguments.PutString("order_by", order_by);
			Arguments.PutInt("order", order);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// On re-creation this restores the filters that the empty constructor left at their
			// defaults. Arguments is null when the parameterless constructor was used directly, as
			// the subclass factories do, and the defaults then stay.
			if (Arguments != null)
			{
				news_type_id = Arguments.GetString("news_type_id");
				category_news_id = Arguments.GetString("category_news_id");
				tag_id = Arguments.GetString("tag_id");
				order_by = Arguments.GetString("order_by");
				order = Arguments.GetInt("order");
			}

			callbackManager = CallbackManagerFactory.Create();
			var shareCallback = new FacebookCallback<Xamarin.Facebook.Share.SharerResult>
			{
				HandleSuccess = shareResult =>
				{
					HandleShareSuccess();
				},
				HandleCancel = () =>
				{
					HandleShareCancelled();
				},
				HandleError = shareError =>
				{
					HandleShareError();
				}
			};
			shareDialog = new ShareDialog(this);
			shareDialog.RegisterCallback(callbackManager, shareCallback);
		}

		protected override void LoadItems()
		{
			// curPageNo and noPerPage come from Fragment_Base, so the same call serves both a
			// refresh and a load-more page.
			PR_News.GetNews(news_type_id, category_news_id, tag_id, order_by, order, curPageNo, noPerPage, callbackItems);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (view == null)
			{
				base.OnCreateView(inflater, container, savedInstanceState);

				view = inflater.Inflate(Resource.Layout.fragment_news_list, container, false);

				viewItems = view.FindViewById<RecyclerView>(Resource.Id.list);
				viewItems.HasFixedSize = true;
				LinearLayoutManager layoutManager = new LinearLayoutManager(base.Activity);
				XamarinRecyclerViewOnScrollListener scrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
				scrollListener.LoadMoreEvent += onLoadMore;
				viewItems.SetLayoutManager(layoutManager);
				viewItems.AddOnScrollListener(scrollListener);

				var animator = new SlideInUpAnimator(new OvershootInterpolator(1f));
				viewItems.SetItemAnimator(animator);

				refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
				if (refresher != null)
				{
					// The swipe gesture is turned off, so the Refresh handler below runs only if
					// something enables the refresher later.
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
			// The chosen post is handed to the details screen through GlobalVariables.news rather
			// than through the intent.
			GlobalVariables.news = items[position];
			base.Activity.StartActivity(typeof(Activity_NewsDetails));
		}

		protected virtual void OnMoreClicked(object sender, int position)
		{
			GlobalVariables.news = items[position];
			base.Activity.StartActivity(typeof(Activity_NewsDetails));
		}

		protected virtual void OnLikeClicked(object sender, int position)
		{
			PR_News news = items[position];

			// Toggles the like: a post the user already likes is unliked, otherwise it is liked.
			// Both requests report back to callbackSocial.
			bool bLiked = PR_User.HasLiked(news.my_id);

			if (bLiked)
			{
				PR_News.UnLikeNews(news.my_id, callbackSocial);
			}
			else
			{
				PR_News.LikeNews(news.my_id, callbackSocial);
			}
		}

		protected virtual void OnShareClicked(object sender, int position)
		{
			PR_News news = items[position];
			// Stored here because HandleShareSuccess reads GlobalVariables.news once the dialog
			// finishes, so the share is reported for whichever post was last shared or opened.
			GlobalVariables.news = news;

			// Setting url
			string url = string.Format("http://www.newsportal.example/news/details/{0}", news.slug);

			ShareLinkContent linkContent = new ShareLinkContent.Builder()
						.SetContentUrl(Android.Net.Uri.Parse(url))
						.JavaCast<ShareLinkContent.Builder>()
						.Build();

			shareDialog.Show(linkContent);
		}

		protected virtual void OnCommentClicked(object sender, int position)
		{
			GlobalVariables.news = items[position];
			base.Activity.StartActivity(typeof(Activity_Comments));
		}

		private void HandleShareSuccess()
		{
			Activity.RunOnUiThread(() =>
			{
				PR_News.ShareNews(GlobalVariables.news.my_id, null);
			});

		}
		private void HandleShareCancelled()
		{
			Activity.RunOnUiThread(() =>
			{
				Toast.MakeText(Activity, "Cancelled share post", ToastLength.Long).Show();
			});
		}

		private void HandleShareError()
		{
			Activity.RunOnUiThread(() =>
			{
				Toast.MakeText(Activity, "Share post Error!", ToastLength.Long).Show();
			});
		}

		protected override int callbackItems(IRestResponse response)
		{
			// The HUD, the refresh spinner and the loading flag are reset before the UI-thread
			// work, so they are cleared even when the response is rejected below.
			AndHUD.Shared.Dismiss();
			if (refresher != null)
				refresher.Refreshing = false;
			bLoading = false;
			Activity?.RunOnUiThread(() =>
			{
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					int statusCode = -1;
					JArray array = PR_Resource.LoadDataArray(response.Content, out statusCode);

					// Two checks must pass: the HTTP status, and the status code that
					// LoadDataArray reads from the body. For example, on a refresh that returns 10
					// posts while an advertisement is available, items is cleared, the 10 posts
					// are added and the ad makes 11 rows. A load-more page instead appends after
					// the rows already shown.
					if (statusCode == 200)
					{
						if (bRefreshed)
						{
							items.Clear();
						}
						bLoadedFromCache = false;
						foreach (JObject data in array)
						{
							PR_News obj = new PR_News(data);

							items.Add(obj);
						}

						PR_MobileAdvertisement mobileAds = GlobalVariables.GetNextAds();
						if (mobileAds != null)
						{
							items.Add(mobileAds.ConvertToNews());
						}

						// The adapter and its margin decoration are created once, on the first
						// successful page, so handlers and decorations are not added twice.
						if (adapter_News == null)
						{
							adapter_News = new Adapter_News(items, base.Activity);
							adapter_News.ItemClick += ItemClicked;
							adapter_News.OnMoreClicked += OnMoreClicked;
							adapter_News.OnLikeClicked += OnLikeClicked;
							adapter_News.OnShareClicked += OnShareClicked;
							adapter_News.OnCommentClicked += OnCommentClicked;
							viewItems.SetAdapter(adapter_News);
							viewItems.AddItemDecoration(new RecyclerViewMargin(20));
						}
						adapter_News.NotifyDataSetChanged();

						// An empty page sets bNoDataLeft, which makes onLoadMore stop asking for
						// pages. An advertisement can still have been added to that empty page
						// above.
						if (array.Count <= 0)
						{
							bNoDataLeft = true;
						}
						bLoading = false;
					}
				}
			});
			return 0;
		}

		protected int callbackSocial(IRestResponse response)
		{
			// A successful like or unlike only shows a toast and redraws the list; items itself is
			// not reloaded.
			AndHUD.Shared.Dismiss();
			Activity.RunOnUiThread(() =>
			{
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					Toast.MakeText(base.Activity, "Success", ToastLength.Short).Show();
					adapter_News.NotifyDataSetChanged();
				}
			});
			return 0;
		}
	}
}
