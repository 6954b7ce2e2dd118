/*
 * Builds a staggered-grid list screen on top of Fragment_Base and keeps its inflated view across
 * calls, so each later OnCreateView only triggers a refresh. Scrolling raises the scroll
 * listener's load-more event, which asks the base class for the next page unless its no-data flag
 * is set. Responses come back to callbackItems, which clears the HUD and the loading state before
 * anything else and treats a missing or non-OK response as being offline.
 */
using System;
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
using Fragment = Android.Support.V4.App.Fragment;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Support.Design.BottomNavigation;
using AndroidHUD;
using Quadevel;

namespace ZalveBex
{
	public class Fragment_Friends : Fragment_Base
	{
		public static Fragment_Friends newInstance(int page)
		{
			Fragment_Friends fragment = new Fragment_Friends();
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Setup, listener wiring and the refreshEvent subscription sit inside this check so
			// they run once per fragment. Subscribing on every call would make a single refresh
			// event call OnRefresh several times.
			if (view == null)
			{
				base.OnCreateView(inflater, container, savedInstanceState);

				view = inflater.Inflate(Resource.Layout.fragment_friend_list, container, false);

				viewItems = view.FindViewById<RecyclerView>(Resource.Id.list);
				viewItems.HasFixedSize = true;
				StaggeredGridLayoutManager layoutManager = new StaggeredGridLayoutManager(gridColumnCount, StaggeredGridLayoutManager.Vertical);
				XamarinRecyclerViewOnScrollListener scrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
				scrollListener.LoadMoreEvent += onLoadMore;
				viewItems.SetLayoutManager(layoutManager);
				viewItems.AddOnScrollListener(scrollListener);
				OnRefresh(true);
				MessengingSystem.refreshEvent += OnRefresh;
			}
			else
			{
				OnRefresh(true);

			}

			return view;
		}

		protected override void LoadItems()
		{
		}

		private void onLoadMore(object sender, EventArgs args)
		{
			if (bNoDataLeft)
				return;
			LoadMorePage();
		}

		protected override int callbackItems(IRestResponse response)
		{
			AndHUD.Shared.Dismiss();
			bLoading = false;
			// Null is tested first, so a request that got no response at all is handled without
			// reading StatusCode.
			if (response == null || response.StatusCode != System.Net.HttpStatusCode.OK)
			{
				Activity?.RunOnUiThread(() =>
				{
					bLoadedFromCache = true;
					Toast.MakeText(Activity, "No Internet Connection", ToastLength.Long).Show();
				});
				return 0;
			}

			Activity?.RunOnUiThread(() =>
			{

				int statusCode = -1;
				JArray array = PR_Resource.LoadDataArray(response.Content, out statusCode);


			});


			return 0;
		}
		protected override void ItemClicked(object sender, int position)
		{
		}
	}
}
