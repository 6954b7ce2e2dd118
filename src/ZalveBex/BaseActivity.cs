/*
 * Serves as the base for the app's activities. OnCreate inflates the layout named by
 * LayoutResource, adopts a toolbar with id toolbar as the action bar if present, and hooks a
 * SwipeRefreshLayout with id Refresher to RefreshView. Subclasses override RefreshView, LoadItems
 * and the dialog button handlers. The paging fields and LoadMorePage drive page-by-page loading.
 * ShowMessageBox stores a returnedCode that a positive-button override can check before the base
 * handler resets it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using RestSharp;

using Advexp;
using Newtonsoft.Json.Linq;
using SupportActionBarDrawerToggle = Android.Support.V7.App.ActionBarDrawerToggle;
using Android.Net;

namespace ZalveBex
{
    public abstract class BaseActivity : Android.Support.V7.App.AppCompatActivity
    {
        protected Android.Support.V7.Widget.RecyclerView viewItems;
        protected Android.Support.V4.Widget.SwipeRefreshLayout refresher;
        protected bool bLoaded;
        protected bool bLoading;
        protected bool bNoDataLeft;

        protected int curPageNo;

        protected int returnedCode = -1;

        protected bool bRefreshed = true;
        /// <summary>
        /// -1 means the last page is not known, so LoadMorePage keeps advancing without a limit.
        /// </summary>
        protected int maxPageNo = -1;

        protected int noPerPage = 10;
        protected int gridColumnCount = 2;

        protected abstract int LayoutResource { get; }

        public Android.Support.V7.Widget.Toolbar Toolbar { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(LayoutResource);

            Toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            if (Toolbar != null)
            {
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            refresher = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.Refresher);
            if (refresher != null)
            {
                refresher.SetDistanceToTriggerSync(300);
                refresher.SetCameraDistance(100.0f);
                refresher.Refresh += (c, e) =>
                {
                    RefreshView();
                };
            }
        }

        protected virtual void RefreshView()
        {

        } 

        protected int ActionBarIcon
        {
            set
            {
                Toolbar.SetNavigationIcon(value);
            }
        }

        /// <summary>
        /// Stops once curPageNo reaches a known maxPageNo. For example, maxPageNo 3 with curPageNo
        /// 3 returns, while maxPageNo -1 always moves to the next page. bLoading is set and
        /// bRefreshed cleared before LoadItems, so the subclass sees a load in progress that is not
        /// a refresh.
        /// </summary>
        protected void LoadMorePage()
        {
            if (curPageNo >= maxPageNo && maxPageNo != -1) return;

            curPageNo++;
            bLoading = true;
            bRefreshed = false;

            LoadItems();
        }

        protected virtual void LoadItems()
        {

        }

        protected void OpenURL(string url)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Intent t = new Intent(Intent.ActionView, uri);
            StartActivity(t);
        }

        /// <summary>
        /// returnedCode is kept on the activity rather than the dialog, so only the latest dialog's
        /// code is held, and either button resets it to 0.
        /// </summary>
        protected void ShowMessageBox(string strTitle, string strMessage, int returnedCode = 0)
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);

            builder.SetTitle(strTitle);
            builder.SetMessage(strMessage);
            builder.SetPositiveButton("OK", HandlePositiveButtonClick);
            builder.SetNegativeButton("CANCEL", HandleNegativeButtonClick);

            this.returnedCode = returnedCode;

            Android.App.Dialog dialog = builder.Create();
            dialog.Show();
        }

        protected virtual void HandlePositiveButtonClick(object sender, DialogClickEventArgs e)
        {
            returnedCode = 0;
            // The cast expects the sender to be the support AlertDialog built in ShowMessageBox.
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
