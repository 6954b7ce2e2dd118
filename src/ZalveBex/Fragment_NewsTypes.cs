/*
 * Loads the full list of news types, shows it in a grid and subscribes the user to a type when it
 * is tapped. A load starts only through OnRefresh: on first creation, on each return to the view,
 * or on MessengingSystem.refreshEvent. LoadItems hands the response to callbackItems, which fills
 * items and builds the adapter once. A tap shows a blocking HUD and sends the subscribe request,
 * and callbackSubscribed then dismisses the HUD and confirms the result.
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
using Quadevel;

namespace ZalveBex
{
	/// <summary>
	/// Shows the news types in a grid; tapping a news type subscribes the user to it instead of
	/// opening a list.
	/// </summary>
	public class Fragment_NewsTypes : Fragment_Base
	{
		protected List<PR_NewsType> items = new List<PR_NewsType>();

		protected string order_by = "created_at";
		protected int order = -1;
		private Adapter_NewsType adapter_NewsType;


		public static Fragment_NewsTypes newInstance()
		{
			Fragment_NewsTypes fragment = new Fragment_NewsTypes();

			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		protected override void LoadItems()
		{
			// Passes no page number or page size, so each call asks for the whole news-type list
			// rather than one page.
			PR_NewsType.GetData(callbackItems);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (view == null)
			{
				base.OnCreateView(inflater, container, savedInstanceState);

				view = inflater.Inflate(Resource.Layout.fragment_news_list, container, false);

				viewItems = view.FindViewById<RecyclerView>(Resource.Id.list);
				viewItems.HasFixedSize = true;
				// Tablets get four columns; other devices keep the base class's gridColumnCount.
				// The value must be settled here, before both the layout manager and the spacing
				// decoration read it.
				if(Utilities.IsTabletDevice(this.Activity))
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
					// The swipe gesture is disabled, so the Refresh handler only matters if the
					// refresher is enabled elsewhere.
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
			// MaskType.Clear blocks touches behind the HUD, so another type can't be tapped until
			// callbackSubscribed dismisses it.
			AndHUD.Shared.Show(this.Activity, null, -1, MaskType.Clear);
			PR_NewsType newsType = items[position];
			PR_News.SubscribeToNewsType(newsType.my_id, callbackSubscribed);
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

					if (statusCode == 200)
					{
						// Each load returns the whole list, so a load with bRefreshed false would
						// append every type again after the ones already shown.
						if (bRefreshed)
						{
							items.Clear();
						}
						bLoadedFromCache = false;
						foreach (JObject data in array)
						{
							PR_NewsType obj = new PR_NewsType(data);

							items.Add(obj);
						}

						if (adapter_NewsType == null)
						{
							adapter_NewsType = new Adapter_NewsType(items);
							adapter_NewsType.ItemClick += ItemClicked;
							viewItems.SetAdapter(adapter_NewsType);
							// Uses a spacing of 10 across gridColumnCount columns. It is added
							// only together with the adapter, so the decoration is not stacked on
							// later loads.
							viewItems.AddItemDecoration(new GridSpacingItemDecoration(gridColumnCount, 10, true));
						}
						adapter_NewsType.NotifyDataSetChanged();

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

		protected int callbackSubscribed(IRestResponse response)
		{
			AndHUD.Shared.Dismiss();
			// Only an OK response shows the success toast; any other status just leaves the HUD
			// dismissed with no message.
			Activity.RunOnUiThread(() =>
			{
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					Toast.MakeText(base.Activity, "Success", ToastLength.Short).Show();
					adapter_NewsType.NotifyDataSetChanged();
				}
			});
			return 0;
		}
	}
}
