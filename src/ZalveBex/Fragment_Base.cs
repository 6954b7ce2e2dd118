using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using RestSharp;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;
using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;

namespace ZalveBex
{
	/// <summary>
	/// Base for list fragments, the fragment counterpart of BaseActivity: keeps the view, the list,
	/// the refresher and the paging state; subclasses override LoadItems, callbackItems and
	/// ItemClicked.
	/// </summary>
	public abstract class Fragment_Base : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Kept across OnCreateView calls so the subclasses inflate their layout only once.
		/// </summary>
		protected View view;
		protected RecyclerView viewItems;
		protected SwipeRefreshLayout refresher;

		protected bool bLoading;
		protected bool bNoDataLeft;
		protected bool bLoadedFromCache;

		protected int curPageNo;

		/// <summary>
		/// Records which dialog is open so the shared button handlers can tell the cases apart; -1
		/// means none yet.
		/// </summary>
		protected int returnedCode = -1;

		protected bool bRefreshed = true;

		protected int noPerPage = 10;
		protected int gridColumnCount = 2;

		/// <summary>
		/// Reloads the list from the first page. Also subscribed to MessengingSystem.refreshEvent,
		/// whose value says whether the refresher shows its spinner meanwhile.
		/// </summary>
		public void OnRefresh(bool bShowRefreshing)
		{
			// A fragment that is no longer attached has no activity to show its results on.
			if (Activity == null) return;

			curPageNo = 0;
			bNoDataLeft = false;
			bLoading = true;
			// Tells the callbacks to replace the list rather than append to it.
			bRefreshed = true;

			if (refresher != null)
				refresher.Refreshing = bShowRefreshing;

			LoadItems();
		}

		protected void LoadMorePage()
		{
			// A page already on its way is not asked for twice.
			if (bLoading) return;

			curPageNo++;
			bLoading = true;
			// Marks the load as an append rather than a full refresh, so callbackItems adds to the
			// list.
			bRefreshed = false;

			LoadItems();
		}

		protected virtual void LoadItems()
		{

		}

		protected virtual void ItemClicked(object sender, int position)
		{

		}

		/// <summary>
		/// Receives the answer of the request LoadItems makes; may be called off the UI thread.
		/// </summary>
		protected virtual int callbackItems(IRestResponse response)
		{
			bLoading = false;
			return 0;
		}

		protected void ShowMessageBox(string strTitle, string strMessage, int returnedCode = 0)
		{
			Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(Activity);

			builder.SetTitle(strTitle);
			builder.SetMessage(strMessage);
			builder.SetPositiveButton("OK", HandlePositiveButtonClick);
			builder.SetNegativeButton("CANCEL", HandleNegativeButtonClick);

			// Saved before the dialog shows so a subclass override of the button handlers can read
			// it.
			this.returnedCode = returnedCode;

			Android.App.Dialog dialog = builder.Create();
			dialog.Show();
		}

		protected virtual void HandlePositiveButtonClick(object sender, DialogClickEventArgs e)
		{
			// Reset after every button so a stale code cannot trigger the action again.
			returnedCode = 0;
			Android.Support.V7.App.AlertDialog senderAlert = (Android.Support.V7.App.AlertDialog)sender;
			senderAlert.Dismiss();
		}

		protected virtual void HandleNegativeButtonClick(object sender, DialogClickEventArgs e)
		{
			returnedCode = 0;
			Android.Support.V7.App.AlertDialog senderAlert = (Android.Support.V7.App.AlertDialog)sender;
			senderAlert.Dismiss();
		}
	}
}
