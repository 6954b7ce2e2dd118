/*
 * Shows the news categories in a grid and lets the user subscribe to them by tapping. OnCreateView
 * builds the list once and reloads it through OnRefresh on each call. PR_CategoryNews.GetData
 * answers in callbackItems, which refills items on the UI thread. A tap reaches ItemClicked
 * through the adapter's ItemClick event and sends the subscribe request, whose answer redraws the
 * rows in callbackSubscribed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using RestSharp;
using Android.Views.Animations;
using RecyclerViewAnimators.Animators;
using Android.Support.V7.Widget;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;
using AndroidHUD;
using Quadevel;

namespace ZalveBex
{
	/// <summary>
	/// Shows the news categories in a grid; tapping a category toggles the user's subscription to
	/// it, and the tick follows.
	/// </summary>
	public class Fragment_CategoryNews : Fragment_Base
	{
		/// <summary>
		/// The adapter is built over this same list, so the list is cleared and refilled in place
		/// and never replaced.
		/// </summary>
		protected List<PR_CategoryNews> items = new List<PR_CategoryNews>();

		private Adapter_Category adapter_Category;

		public static Fragment_CategoryNews newInstance()
		{
			Fragment_CategoryNews fragment = new Fragment_CategoryNews();

			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		protected override void LoadItems()
		{
			// The server answers the whole category list at once, so there is no paging.
			PR_CategoryNews.GetData(callbackItems);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (view == null)
			{
				view = inflater.Inflate(Resource.Layout.fragment_news_list, container, false);

				viewItems = view.FindViewById<RecyclerView>(Resource.Id.list);
				viewItems.HasFixedSize = true;
				// Tablets get four columns instead of the two set in Fragment_Base.
				if (Utilities.IsTabletDevice(this.Activity))
				{
					gridColumnCount = 4;
				}
				StaggeredGridLayoutManager layoutManager = new StaggeredGridLayoutManager(gridColumnCount, StaggeredGridLayoutManager.Vertical);
				viewItems.SetLayoutManager(layoutManager);

				var animator = new SlideInUpAnimator(new OvershootInterpolator(1f));
				viewItems.SetItemAnimator(animator);

				refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
				if (refresher != null)
				{
					// With the pull gesture off, the list is reloaded only by OnCreateView and by
					// MessengingSystem.refreshEvent.
					refresher.Enabled = false;
					refresher.Refresh += (sender, e) =>
					{
						OnRefresh(true);
					};
				}
				OnRefresh(true);
				// Added only when the view is first inflated, so the handler is subscribed once
				// for each fragment instance.
				MessengingSystem.refreshEvent += OnRefresh;
			}
			else
			{
				// A view kept from an earlier call is still reloaded from the first page.
				OnRefresh(true);
			}

			return view;
		}

		protected override void ItemClicked(object sender, int position)
		{
			// MaskType.Clear blocks further taps until callbackSubscribed dismisses the HUD.
			AndHUD.Shared.Show(this.Activity, null, -1, MaskType.Clear);
			// position indexes items, the list the adapter shows.
			PR_CategoryNews category = items[position];
			PR_News.SubscribeToCategory(category.my_id, callbackSubscribed);
		}

		protected override int callbackItems(IRestResponse response)
		{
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

					// Both checks must pass to fill the list: the HTTP status, and the status
					// PR_Resource.LoadDataArray reads from the body. On any other value the rows
					// are left as they were.
					if (statusCode == 200)
					{
						// bRefreshed is true after OnRefresh, so a reload replaces the rows
						// instead of adding them a second time.
						if (bRefreshed)
						{
							items.Clear();
						}
						bLoadedFromCache = false;
						foreach (JObject data in array)
						{
							PR_CategoryNews obj = new PR_CategoryNews(data);

							items.Add(obj);
						}

						// Created on the first successful load only, so the decoration is added
						// once.
						if (adapter_Category == null)
						{
							adapter_Category = new Adapter_Category(items);
							adapter_Category.ItemClick += ItemClicked;
							viewItems.SetAdapter(adapter_Category);
							viewItems.AddItemDecoration(new GridSpacingItemDecoration(gridColumnCount, 10, true));
						}
						adapter_Category.NotifyDataSetChanged();

						// An empty answer marks the list as complete.
						if (array.Count <= 0)
						{
							bNoDataLeft = true;
						}
					}
				}
			});
			return 0;
		}

		/// <summary>
		/// The subscribe answer has already replaced GlobalVariables.User, so redrawing the rows
		/// moves the tick.
		/// </summary>
		protected int callbackSubscribed(IRestResponse response)
		{
			AndHUD.Shared.Dismiss();
			Activity.RunOnUiThread(() =>
			{
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					Toast.MakeText(base.Activity, "Success", ToastLength.Short).Show();
					adapter_Category.NotifyDataSetChanged();
				}
			});
			return 0;
		}
	}
}
