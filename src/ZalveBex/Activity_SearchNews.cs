/*
 * Shows a paged list of news search results in a RecyclerView. OnCreate sets up the toolbar, turns
 * off pull-to-refresh and attaches a scroll listener whose LoadMoreEvent goes to onLoadMore, then
 * loads page 0 for the query already held in GlobalVariables.searchQuery. Submitting a query in
 * the action-bar SearchView resets paging, stores the new query and loads again. Each response
 * reaches callbackItems, which fills the shared items list on the UI thread, creates the adapter
 * once and notifies it. Taps on an item store it in GlobalVariables.news before the details or
 * comments activity is started.
 */
namespace ZalveBex
{
    using Android.App;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.View;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Views.Animations;
    using Android.Widget;
    using AndroidHUD;
    using Newtonsoft.Json.Linq;
    using RecyclerViewAnimators.Animators;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using Quadevel;

    /// <summary>
    /// SingleTask launch mode keeps at most one instance of this activity in its task, so starting
    /// it again reuses the existing one.
    /// </summary>
    [Activity(Label = "Search Results", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask, Icon = "@drawable/Icon")]
    public class Activity_SearchNews : BaseActivity
    {
        /// <summary>
        /// The adapter is built on this same list, so the Clear and Add calls in callbackItems
        /// change what it shows once NotifyDataSetChanged runs. The positions passed to the click
        /// handlers index into this list.
        /// </summary>
        protected List<PR_News> items = new List<PR_News>();

        protected Fragment_UserProfile fragmentUserProfile;
        protected Fragment_News fragmentLikes;
        protected Fragment_News fragmentSaved;

        Android.Support.V7.Widget.SearchView searchView;
        /// <summary>
        /// Stays null until the first successful response, when callbackItems creates it.
        /// </summary>
        Adapter_News adapter_News = null;

        protected override int LayoutResource => Resource.Layout.Common_Recycler_View;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.SetTheme(Resource.Style.AppTheme); // Here set the theme you created in values/style.xml
            base.OnCreate(savedInstanceState);

            if (this.SupportActionBar != null)
            {
                this.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_back_arrow_red);
                this.SupportActionBar.Title = "QUADEVEL";
                this.SupportActionBar.Subtitle = "Results";
            }

            Utilities.InitialiseTelephonyService(this);

            var toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolBar);
            if (toolBar != null)
            {
                // The up arrow enabled here is handled in OnOptionsItemSelected, which finishes
                // the activity on the Home id.
                this.SetSupportActionBar(toolBar);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                this.SupportActionBar.SetHomeButtonEnabled(true);
            }

            if (this.refresher != null)
            {
                // With pull-to-refresh off, new requests come only from a search submit or from
                // scrolling.
                refresher.Enabled = false;
            }

            this.viewItems = FindViewById<RecyclerView>(Resource.Id.viewItems);

            this.viewItems.HasFixedSize = true;

            var layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(this);
            // On LoadMoreEvent, onLoadMore asks for the next page unless bNoDataLeft is set.
            XamarinRecyclerViewOnScrollListener recyclerOnScrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
            recyclerOnScrollListener.LoadMoreEvent += onLoadMore;

            this.viewItems.SetLayoutManager(layoutManager);
            this.viewItems.AddOnScrollListener(recyclerOnScrollListener);

            var animator = new SlideInUpAnimator(new OvershootInterpolator(1f));
            viewItems.SetItemAnimator(animator);

            // Starting at page 0 makes the first response replace the list instead of appending to
            // it.
            this.curPageNo = 0;
            this.LoadItems();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Clearing first stops items from doubling if the menu is built again.
            menu.Clear();

            this.MenuInflater.Inflate(Resource.Menu.menu_search, menu);
            IMenuItem item = menu.FindItem(Resource.Id.search);

            var actionView = MenuItemCompat.GetActionView(item);
            // JavaCast turns the Java action view into the support SearchView binding type so its
            // events can be used.
            this.searchView = actionView.JavaCast<Android.Support.V7.Widget.SearchView>();

            this.searchView.QueryTextSubmit += this.OnSearch;

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                this.Finish();
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        void OnSearch(object sender, Android.Support.V7.Widget.SearchView.QueryTextSubmitEventArgs e)
        {
            // Going back to page 0 makes callbackItems replace the old results instead of
            // appending to them, and the new query may have pages left again.
            this.curPageNo = 0;
            this.bNoDataLeft = false;
            // LoadItems reads the query from this global field, not from an argument.
            GlobalVariables.searchQuery = e.Query;
            this.LoadItems();
        }

        protected override void LoadItems()
        {
            // A null or empty query sends no request, so the current results stay on screen.
            if (!String.IsNullOrEmpty(GlobalVariables.searchQuery))
            {
                String query = GlobalVariables.searchQuery;

                // Detect if Search String is Zawgyi
                if (PR_CodeConverter.DetectEncoding(query) == PR_CodeConverter.MyanmarFontType.Zawgyi)
                {
                    query = PR_CodeConverter.ConvertZawgyiToUnicode(query);
                }

                // Requests page curPageNo of noPerPage results, sorted on posted_at, with the
                // response passed to callbackItems.
                PR_News.SearchNews(query, "posted_at", -1, curPageNo, noPerPage, this.callbackItems);
            }
        }

        protected int callbackItems(IRestResponse response)
        {
            // The HUD and loading flags are reset before the status is checked, so they clear even
            // when the request fails.
            AndHUD.Shared.Dismiss(null);

            if (this.refresher != null)
                this.refresher.Refreshing = false;
            this.bLoading = false;

            // The list and adapter are changed only on the UI thread, whichever thread delivers
            // the response.
            this.RunOnUiThread(() =>
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    int rCode;
                    JArray arrJson = PR_Resource.LoadDataArray(response.Content, out rCode);
                    // Both the HTTP status and the code from LoadDataArray must be 200; otherwise
                    // the list and bNoDataLeft are left unchanged.
                    if (rCode == 200)
                    {
                        // The first page replaces the old results, even when it is empty; later
                        // pages append.
                        if (this.curPageNo <= 0)
                        {
                            this.items.Clear();
                        }

                        foreach (JObject json in arrJson)
                        {
                            var item = new PR_News(json);
                            this.items.Add(item);
                        }

                        if (this.adapter_News == null)
                        {
                            // Built and subscribed only once, so later pages do not attach the
                            // handlers a second time.
                            this.adapter_News = new Adapter_News(this.items, this);
                            this.adapter_News.ItemClick += this.ItemClicked;
                            this.adapter_News.OnMoreClicked += this.OnMoreClicked;
                            this.adapter_News.OnLikeClicked += this.OnLikeClicked;
                            this.adapter_News.OnShareClicked += this.OnShareClicked;
                            this.adapter_News.OnCommentClicked += this.OnCommentClicked;
                            this.viewItems.SetAdapter(adapter_News);
                        }

                        this.adapter_News.NotifyDataSetChanged();

                        // Loaded all available items
                        if (arrJson.Count <= 0)
                        {
                            this.bNoDataLeft = true;
                        }

                        this.bLoading = false;
                    }
                }
            });

            return 0;
        }

        protected int callbackSocial(IRestResponse response)
        {
            AndHUD.Shared.Dismiss(null);

            // Only a 200 response shows a toast; a failed like gives no message.
            this.RunOnUiThread(() =>
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Toast.MakeText(this, "Success", ToastLength.Short).Show();
                }
            });

            return 0;
        }

        void onLoadMore(object sender, System.EventArgs args)
        {
            // Once the end is reached, scrolling does nothing until OnSearch clears the flag.
            if (bNoDataLeft)
            {
                return;
            }

            LoadMorePage();
        }

        protected virtual void ItemClicked(object sender, int position)
        {
            GlobalVariables.news = items[position];
            StartActivity(typeof(Activity_NewsDetails));
        }

        protected virtual void OnMoreClicked(object sender, int position)
        {
            GlobalVariables.news = items[position];
            StartActivity(typeof(Activity_NewsDetails));

        }

        protected virtual void OnLikeClicked(object sender, int position)
        {
            // The like is sent by my_id; the list is not reloaded afterwards, and callbackSocial
            // only shows a toast.
            PR_News item = items[position];

            PR_News.LikeNews(item.my_id, this.callbackSocial);
        }

        protected virtual void OnShareClicked(object sender, int position)
        {
            PR_News item = items[position];
        }

        protected virtual void OnCommentClicked(object sender, int position)
        {
            // Same hand-off as ItemClicked, but it opens the comments screen.
            GlobalVariables.news = items[position];
            StartActivity(typeof(Activity_Comments));
        }
    }
}
