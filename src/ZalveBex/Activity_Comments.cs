/*
 * Shows a paged list of comments for the news item in GlobalVariables.news and lets the user post
 * a new one. OnCreate wires the submit button, the recycler view and a scroll listener, shows a
 * progress HUD and requests the first page. callbackComments appends each returned page to items
 * and creates the adapter once. Scrolling asks for more pages until an empty page sets
 * bNoDataLeft, and a successful post clears items and reloads.
 */
using AndroidHUD;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RecyclerViewAnimators.Animators;
using RecyclerViewAnimators.Utils;
using RestSharp;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel;
using static Quadevel.PR_News;
using static Quadevel.PR_User;

namespace ZalveBex
{
	[Activity(Label = "Comments", MainLauncher = false, Icon = "@drawable/Icon")]
	public class Activity_Comments : BaseActivity{
		/// <summary>
		/// Holds comments from every page loaded so far. The same list goes to the adapter when it
		/// is created, and it is cleared before the reload that follows a post.
		/// </summary>
		protected List<PR_Comment> items = new List<PR_Comment>();

		protected override int LayoutResource{
			get{
				return Resource.Layout.layout_activity_comments;
			}
		}

		ImageButton btnSubmit;
		TextInputEditText textInputComment;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			textInputComment = FindViewById<TextInputEditText>(Resource.Id.textInputMessage);
			btnSubmit = FindViewById<ImageButton>(Resource.Id.btnSubmit);
			btnSubmit.Click += onSubmit;

			viewItems = FindViewById<RecyclerView>(Resource.Id.recyclerView);
			viewItems.HasFixedSize = true;
			LinearLayoutManager layoutManager = new LinearLayoutManager(this);

			XamarinRecyclerViewOnScrollListener onScrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
			onScrollListener.LoadMoreEvent += onLoadMore;

			viewItems.SetLayoutManager(layoutManager);
			viewItems.AddOnScrollListener(onScrollListener);

			SlideInUpAnimator animator = new SlideInUpAnimator(new OvershootInterpolator(1f));
			viewItems.SetItemAnimator(animator);

			// The HUD is dismissed in callbackComments, whatever the response.
			AndHUD.Shared.Show (this, null);
			LoadItems();
		}

		protected override void LoadItems(){
			// Requests the page set by curPageNo and noPerPage, sorted on created_at.
			// callbackComments handles the reply.
			PR_Comment.GetComments(GlobalVariables.news.my_id, "created_at", -1, curPageNo, noPerPage, callbackComments);
		}

		void onLoadMore (object sender, EventArgs args){
			// After an empty page has arrived, further scroll events do nothing.
			if (bNoDataLeft) return;
			LoadMorePage();
		}

		void onSubmit(object sender, EventArgs e){
			// Only null or empty text is rejected, so whitespace-only input is still sent.
			if (String.IsNullOrEmpty(textInputComment.Text))
			{
				Toast.MakeText(this, "You need to write something", ToastLength.Short).Show();
				return;
			}
			PR_Comment.CreateNewComment(GlobalVariables.news.my_id, textInputComment.Text, callbackCreateComment);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId){
				case Android.Resource.Id.Home:
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// If the response is null or its HTTP status is not OK, a toast is shown and items is left
		/// unchanged. The method returns 0 on every path.
		/// </summary>
		protected int callbackComments(IRestResponse response){
			AndHUD.Shared.Dismiss();
			if (response == null || response.StatusCode != System.Net.HttpStatusCode.OK) {
				RunOnUiThread (() => {
					Toast.MakeText(this, "No Internet Connection", ToastLength.Long).Show();
				});
				return 0;
			}
			RunOnUiThread (() => {
				int statusCode;
				JArray data = PR_Resource.LoadDataArray (response.Content, out statusCode);
				// This status is parsed from the body and is separate from the HTTP status. A
				// non-200 value here leaves the list unchanged with no message.
				if(statusCode == 200){
					foreach (JObject item in data) {
						PR_Comment comment = new PR_Comment(item);
						items.Add(comment);
					}
					// The adapter and its handlers are set up only on the first successful page,
					// so handlers are never attached twice.
					if (adapter_Comments == null){
						adapter_Comments = new Adapter_Comment(items);
						adapter_Comments.ItemClick += ItemClicked;
						adapter_Comments.OnMoreClicked += OnMoreClicked;
						adapter_Comments.OnLikeClicked += OnLikeClicked;
						adapter_Comments.OnReplyClicked += OnReplyClicked;
						viewItems.SetAdapter(adapter_Comments);
					}
					adapter_Comments.NotifyDataSetChanged();
					// The adapter has already been notified. An empty page stops further paging.
					if(data.Count <= 0) {
						bNoDataLeft = true;
						return;
					}
				}
			});
			return 0;
		}

		Adapter_Comment adapter_Comments = null;

		/// <summary>
		/// Empty handlers that subclasses can override.
		/// </summary>
		protected virtual void ItemClicked(object sender, int position){
		}

		protected virtual void OnMoreClicked(object sender, int position){
		}

		protected virtual void OnLikeClicked(object sender, int position){
		}

		protected virtual void OnReplyClicked(object sender, int position){
		}

		protected int callbackCreateComment(IRestResponse response){
			AndHUD.Shared.Dismiss();
			RunOnUiThread (() => {
				int statusCode;
				JObject data = PR_Resource.LoadData (response.Content, out statusCode);
				if(statusCode == 200){
					// The HUD is shown again before LoadItems so that callbackComments dismisses
					// it. Items is cleared first so the reloaded page does not stack onto old
					// entries. The reload uses whatever value curPageNo holds at that point.
					AndHUD.Shared.Show(this, null);
					items.Clear();
					LoadItems();
					textInputComment.Text = "";
				}else Toast.MakeText(this, response.StatusDescription, ToastLength.Short).Show();
			});
			return 0;
		}
	}
}
