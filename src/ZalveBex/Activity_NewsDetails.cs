/*
 * Shows one news item or sponsored advertisement, taken from GlobalVariables.news, and lets the
 * user like, share, comment on, bookmark it or open its links. OnCreate wires the views, draws the
 * like and bookmark state, shows a loading indicator, requests the full details and fills the
 * screen at once with the fields already held. The reply reaches callbackNews, which replaces news
 * and GlobalVariables.news with the full item and has ApplyDetails redraw the text and build the
 * content blocks on the UI thread. Like and bookmark requests return through callbackSocial and
 * callbackBookmark, which redraw their icons from PR_User. Sharing goes through a Facebook
 * ShareDialog, whose success handler reports the share.
 */
namespace ZalveBex
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using Android.Runtime;
	using Android.App;
	using Android.Content;
	using Android.Views;
	using Android.Widget;
	using Android.OS;
	using Android.Provider;
	using Android.Views.Animations;
	using Android.Graphics;
	using Android.Animation;
	using RestSharp;
    using Android.Icu.Text;
    using AndroidHUD;
    using Newtonsoft.Json.Linq;
    using Square.Picasso;
    using Advexp;
    using Android.Support.V7.Widget;
    using Xamarin.Facebook.Share;
    using Xamarin.Facebook.Share.Widget;
    using Xamarin.Facebook;
    using Android.Net;
    using Xamarin.Facebook.Share.Model;
    using Android.Support.Design.Widget;
    using Quadevel;

    [Activity(Label = "DETAILS")]
    public class Activity_NewsDetails : BaseActivity
    {
        /// <summary>
        /// Views looked up in OnCreate. Each handler below uses them, so none may run before
        /// OnCreate has filled them.
        /// </summary>
        ImageButton btnLike, btnShare, btnComment;
        TextView txtLike, txtShare, txtComment;
        ImageView imgIcon;
        View viewBackSocial;
        TextView txtTitle, txtTime, txtDescription, txtReferenceLink;
        TextView txtStatusViews, txtStatusLikes, txtStatusShares, txtStatusComments;
        FloatingActionButton btnSave;
        LinearLayout layoutCustom, linearLayoutSocial;

        /// <summary>
        /// The item on screen. It starts as GlobalVariables.news and is swapped for the fully
        /// loaded item in callbackNews, which writes it back to GlobalVariables.news as well.
        /// </summary>
        protected PR_News news;

        /// <summary>
        /// Layout for this screen, handed to BaseActivity.
        /// </summary>
        protected override int LayoutResource {
            get { return Resource.Layout.Activity_NewsDetails; }
        }

        /// <summary>
        /// Created in OnCreate and passed with shareCallback to the share dialog, which reports its
        /// result through them.
        /// </summary>
        ICallbackManager callbackManager;
        /// <summary>
        /// Routes the share dialog's success, cancel and error results to the Handle* methods,
        /// which post their work to the UI thread.
        /// </summary>
        FacebookCallback<SharerResult> shareCallback;

        /// <summary>
        /// Each screen's own dialog, bound in OnCreate to this instance and its callback manager.
        /// </summary>
        public ShareDialog shareDialog;

        /// <summary>
        /// Order matters here: views are looked up after base.OnCreate, because FindViewById
        /// returns nothing until a content view is set. The like, bookmark and minimal details are
        /// drawn only after every view field is filled.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // GlobalVariables.news must be set by the screen that starts this one. Every later
            // step reads news.my_id or its other fields.
            news = GlobalVariables.news;

            btnLike = FindViewById<ImageButton>(Resource.Id.btnNews_Like);
            btnShare = FindViewById<ImageButton>(Resource.Id.btnNews_Share);
            btnComment = FindViewById<ImageButton>(Resource.Id.btnNews_Comment);
            btnSave = FindViewById<FloatingActionButton>(Resource.Id.btnNews_Save);
            linearLayoutSocial = FindViewById<LinearLayout>(Resource.Id.layoutNews_Social);
            layoutCustom = FindViewById<LinearLayout>(Resource.Id.layoutNews_CustomView);
            txtLike = FindViewById<TextView>(Resource.Id.txtNews_Like);
            txtShare = FindViewById<TextView>(Resource.Id.txtNews_Share);
            txtComment = FindViewById<TextView>(Resource.Id.txtNews_Comment);
            txtReferenceLink = FindViewById<TextView>(Resource.Id.txtNews_ReferenceLink);

            // Each button and its label share one handler, so a tap on either does the same thing.
            btnLike.Click += OnLikeClicked;
            btnShare.Click += OnShareClicked;
            btnComment.Click += OnCommentClicked;
            btnSave.Click += onSave;

            txtLike.Click += OnLikeClicked;
            txtShare.Click += OnShareClicked;
            txtComment.Click += OnCommentClicked;
            txtReferenceLink.Click += OnReferenceLinkClicked;

            imgIcon = FindViewById<ImageView>(Resource.Id.imgNews_Image);
            viewBackSocial = FindViewById<View>(Resource.Id.viewNews_SocialBackground);
            txtStatusViews = FindViewById<TextView>(Resource.Id.txtNews_StatusViews);
            txtStatusLikes = FindViewById<TextView>(Resource.Id.txtNews_StatusLikes);
            txtStatusShares = FindViewById<TextView>(Resource.Id.txtNews_StatusShares);
            txtStatusComments = FindViewById<TextView>(Resource.Id.txtNews_StatusComments);
            txtTime = FindViewById<TextView>(Resource.Id.txtNews_Time);
            txtTitle = FindViewById<TextView>(Resource.Id.txtNews_Title);
            txtDescription = FindViewById<TextView>(Resource.Id.txtNews_Desciption);

            // Draws the local state first. Like and bookmark come from PR_User, so they show
            // before any server reply arrives.
            CheckBookmark();
            ApplyLike(PR_User.HasLiked(news.my_id));
            // The loading indicator is dismissed at the end of ApplyDetails or when callbackNews
            // gets a status other than 200. The timeout from GlobalVariables.timedOut is also
            // passed.
            AndHUD.Shared.Show(this, null, -1, MaskType.Clear, TimeSpan.FromSeconds(GlobalVariables.timedOut));
            // Starts the full-detail request; its reply arrives in callbackNews. ApplyMinDetails
            // then fills the screen from the fields news already has.
            LoadNewsDetails();
            ApplyMinDetails();

            callbackManager = CallbackManagerFactory.Create();
            shareCallback = new FacebookCallback<SharerResult> {
                HandleSuccess = shareResult => {
                    HandleShareSuccess();
                },
                HandleCancel = () => {
                    HandleShareCancelled();
                },
                HandleError = shareError => {
                    HandleShareError();
                }
            };

            // The dialog is bound to this activity, so each screen opened gets its own.
            shareDialog = new ShareDialog(this);
            shareDialog.RegisterCallback(callbackManager, shareCallback);
        }

        /// <summary>
        /// Optimistic like toggle. Example: an unliked item gets true in likesTable, is drawn red,
        /// and LikeNews is sent. If callbackSocial sees a status other than OK, it restores
        /// PR_User.User and redraws.
        /// </summary>
        protected virtual void OnLikeClicked(object sender, EventArgs e)
        {
            this.btnLike.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.popup_show));
            this.txtLike.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.popup_show));

            // Read before the table changes, so it decides both the local update and which request
            // is sent.
            bool isLiked = PR_User.HasLiked(news.my_id);

            // Replace bool value
            if (!isLiked)
            {
                // The local table is updated before the request, so the colour changes at once.
                // On any status but 200, callbackSocial goes back to the stored user's likes.
                GlobalVariables.User.likesTable[news.my_id] = true;
            }
            else
            {
                // The Contains check means Remove runs only for an id already in the table.
                if (GlobalVariables.User.likesTable.Contains(news.my_id))
                    GlobalVariables.User.likesTable.Remove(news.my_id);
            }

            // Draws the new state with the pop animation.
            ApplyLike(!isLiked, true);

            // API
            if (isLiked)
            {
                PR_News.UnLikeNews(news.my_id, callbackSocial);
            }
            else
            {
                PR_News.LikeNews(news.my_id, callbackSocial);
            }
        }

        protected virtual void OnShareClicked(object sender, EventArgs e)
        {
            // The public link is built from news.slug, not from my_id.
            String sharedLink = System.String.Format("http://www.news-portal.example/news/details/{0}", news.slug);

            // JavaCast turns the builder returned by SetContentUrl back into a
            // ShareLinkContent.Builder before Build is called.
            var link = new ShareLinkContent.Builder()
                .SetContentUrl(Android.Net.Uri.Parse(sharedLink))
                .JavaCast<ShareLinkContent.Builder>()
                .Build();

            shareDialog.Show(link);
        }

        protected virtual void OnCommentClicked(object sender, EventArgs e)
        {
            // Activity_Comments gets no extras here, so it must find the item some other way.
            StartActivity(typeof(Activity_Comments));
        }

        protected virtual void OnReferenceLinkClicked(object sender, EventArgs e)
        {
            OpenURL(news.reference_link);
        }

        /// <summary>
        /// Shows a blocking indicator until callbackBookmark dismisses it. SaveDeleteNewsPost gets
        /// only the id, and the icon is redrawn from PR_User afterwards.
        /// </summary>
        void onSave(object sender, EventArgs e)
        {
            AndHUD.Shared.Show(this, null, -1, MaskType.Clear);
            PR_User.SaveDeleteNewsPost(news.my_id, callbackBookmark);
        }

        /// <summary>
        /// Advertisements and news use different endpoints, but both replies go to callbackNews,
        /// which branches on the same bIsAdvertisement flag.
        /// </summary>
        protected virtual void LoadNewsDetails()
        {
            if (news.bIsAdvertisement)
            {
                PR_MobileAdvertisement.GetAdvertisementDetails(news.my_id, callbackNews);
            }
            else
            {
                PR_News.GetNewsInfo(news.my_id, callbackNews);
            }
        }

        /// <summary>
        /// Fills the screen from the partial item right away. The description shows "Loading..."
        /// until ApplyDetails replaces it. It runs on the calling thread, unlike ApplyDetails, so
        /// it must be called from the UI thread.
        /// </summary>
        protected void ApplyMinDetails()
        {
            // Parse all blocks first
            news.ProcessTexts();

            // The placeholder is set first, so it stays if the URL is empty or Picasso throws. Any
            // exception from the load is swallowed.
            imgIcon.SetImageResource(Resource.Drawable.image_place_holder);
            try
            {
                var url = news.image_url;

                if (imgIcon != null && !string.IsNullOrEmpty(url))
                {
                    Picasso.With(this).Load(url)
                       .Placeholder(Resource.Drawable.image_place_holder)
                       .Error(Resource.Drawable.image_place_holder)
                       .Into(imgIcon);
                }
            }
            catch (System.Exception ex)
            {
                // Do nothing
            }

            PR_Extensions.ApplyMMText(txtTitle, news.title, true);
            PR_Extensions.ApplyMMText(txtDescription, "Loading...", true);
            PR_Extensions.ApplyMMText(txtStatusViews, String.Format("{0} Views", news.view_count), true);
            PR_Extensions.ApplyMMText(txtStatusLikes, String.Format("{0} Likes", news.likes_count), true);
            PR_Extensions.ApplyMMText(txtStatusShares, String.Format("{0} Shares", news.shares_count), true);
            PR_Extensions.ApplyMMText(txtStatusComments, String.Format("{0} Comments", news.comments_count), true);

            // Advertisements hide the social bar, the save button, the reference link and the
            // social background, and show a sponsor line in place of author and date.
            if (news.bIsAdvertisement)
            {
                this.linearLayoutSocial.Visibility = ViewStates.Gone;
                this.btnSave.Visibility = ViewStates.Gone;
                this.txtReferenceLink.Visibility = ViewStates.Gone;
                this.viewBackSocial.Visibility = ViewStates.Gone;

                PR_Extensions.ApplyMMText(txtTime, String.Format("Sponsored by {0}", news.author_name), true);
            }
            else
            {
                this.linearLayoutSocial.Visibility = ViewStates.Visible;
                this.btnSave.Visibility = ViewStates.Visible;
                this.txtReferenceLink.Visibility = ViewStates.Visible;
                this.viewBackSocial.Visibility = ViewStates.Visible;

                PR_Extensions.ApplyMMText(txtTime, String.Format("{0} ({1})", news.author_name, PR_Extensions.GetHumandate(news.posted_at)), true);
            }

            // Check Save
            if (PR_User.HasSaved(news.my_id))
            {
                this.btnSave.SetImageResource(Resource.Drawable.ic_bookmark_white);
            }
            else
            {
                this.btnSave.SetImageResource(Resource.Drawable.ic_bookmarkborder_white);
            }
        }


        /// <summary>
        /// Called from a thread-pool thread by callbackNews. ProcessTexts runs on that thread, and
        /// all view work is posted to the UI thread. It appends blocks to layoutCustom without
        /// clearing it first, so each call adds another set.
        /// </summary>
        protected void ApplyDetails()
        {
            // Parse all blocks first
            news.ProcessTexts();

            RunOnUiThread(() =>
            {
                imgIcon.SetImageResource(Resource.Drawable.image_place_holder);
                try
                {
                    var url = news.image_url;

                    if (imgIcon != null && !string.IsNullOrEmpty(url))
                    {
                        Picasso.With(this).Load(url)
                           .Placeholder(Resource.Drawable.image_place_holder)
                            .Error(Resource.Drawable.image_place_holder)
                           .Into(imgIcon);
                    }
                }
                catch (System.Exception ex)
                {
                    // Do nothing
                }

                // Unlike ApplyMinDetails, title and description pass false to ApplyMMText.
                PR_Extensions.ApplyMMText(txtTitle, news.title, false);
                PR_Extensions.ApplyMMText(txtDescription, news.description, false);
                // Set here and again in the branch below, so the advertisement sponsor text
                // replaces it.
                PR_Extensions.ApplyMMText(txtTime, String.Format("{0} ({1})", news.author_name, PR_Extensions.GetHumandate(news.posted_at)), true);
                PR_Extensions.ApplyMMText(txtStatusViews, String.Format("{0} Views", news.view_count), true);
                PR_Extensions.ApplyMMText(txtStatusLikes, String.Format("{0} Likes", news.likes_count), true);
                PR_Extensions.ApplyMMText(txtStatusShares, String.Format("{0} Shares", news.shares_count), true);
                PR_Extensions.ApplyMMText(txtStatusComments, String.Format("{0} Comments", news.comments_count), true);

                // Check Save
                if (PR_User.HasSaved(news.my_id))
                {
                    this.btnSave.SetImageResource(Resource.Drawable.ic_bookmark_white);
                }
                else
                {
                    this.btnSave.SetImageResource(Resource.Drawable.ic_bookmarkborder_white);
                }

                // Create custom view
                int total = 0;
                if (news.descriptions.Count > 0 || news.images.Count > 0)
                {
                    if (news.descriptions.Count > news.images.Count)
                        total = news.descriptions.Count;
                    else
                        total = news.images.Count;
                }

                // Titles, descriptions and URLs are read from titles, descriptions and image_urls
                // by the same index. Any exception from a read or a cast leaves that piece as an
                // empty string, and AddNewView skips empty pieces.
                for (int i = 0; i < total; i++)
                {
                    String title = "";
                    String description = "";
                    String imgURL = "";

                    try
                    {
                        title = (String)news.titles[i];
                    }
                    catch (System.Exception ex) { }

                    try
                    {
                        description = (String)news.descriptions[i];
                    }
                    catch (System.Exception ex) { }

                    try
                    {
                        imgURL = (String)news.image_urls[i];
                    }
                    catch (System.Exception ex) { }

                    AddNewView(imgURL, title, description);
                }

                if (news.bIsAdvertisement)
                {
                    this.linearLayoutSocial.Visibility = ViewStates.Gone;
                    this.btnSave.Visibility = ViewStates.Gone;
                    this.txtReferenceLink.Visibility = ViewStates.Gone;
                    this.viewBackSocial.Visibility = ViewStates.Gone;

                    PR_Extensions.ApplyMMText(txtTime, String.Format("Sponsored by {0}", news.author_name), true);

                    // Only advertisements get the button, and only when deeplink_url is not empty.
                    AddDownloadButton(news.deeplink_url);
                }
                else
                {
                    this.linearLayoutSocial.Visibility = ViewStates.Visible;
                    this.btnSave.Visibility = ViewStates.Visible;
                    this.txtReferenceLink.Visibility = ViewStates.Visible;
                    this.viewBackSocial.Visibility = ViewStates.Visible;

                    PR_Extensions.ApplyMMText(txtTime, String.Format("{0} ({1})", news.author_name, PR_Extensions.GetHumandate(news.posted_at)), true);
                }

                System.Console.WriteLine("Dismissing Loading indicator");
                // Ends the indicator shown in OnCreate once the full details are drawn.
                AndHUD.Shared.Dismiss();
            });
        }

        /// <summary>
        /// Icon only: filled when PR_User.HasSaved reports the item saved, outline otherwise.
        /// </summary>
        void CheckBookmark()
        {
            // Check Save
            if (PR_User.HasSaved(news.my_id))
            {
                this.btnSave.SetImageResource(Resource.Drawable.ic_bookmark_white);
            }
            else
            {
                this.btnSave.SetImageResource(Resource.Drawable.ic_bookmarkborder_white);
            }
        }

        /// <summary>
        /// Red marks a liked item and white an unliked one, on both the button tint and the label
        /// text. bShowAnimation adds the pop animation. callbackSocial passes false so the redraw
        /// after a reply is silent.
        /// </summary>
        void ApplyLike(bool isLiked, bool bShowAnimation = false)
        {
            // Set likedstatus
            if (isLiked)
            {
                this.btnLike.SetColorFilter(Color.Red);

                this.txtLike.SetTextColor(Color.Red);
            }
            else
            {
                this.btnLike.SetColorFilter(Color.White);

                this.txtLike.SetTextColor(Color.White);
            }

            // Animation
            if (bShowAnimation)
            {
                this.btnLike.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.popup_show));
                this.txtLike.StartAnimation(AnimationUtils.LoadAnimation(this, Resource.Animation.popup_show));
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The action bar's home/up item closes this screen. Other items go to the base
                // handler.
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Adds up to three views to layoutCustom in this order: title, image, description. A piece
        /// is added only if its string is not empty. The margins are 5 pixels above and below.
        /// </summary>
        private void AddNewView(String imgURL, String title, String description)
        {
            if (!string.IsNullOrEmpty(title))
            {
                TextView txt = new TextView(this);
                var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                lp.SetMargins(0, 5, 0, 5);
                txt.LayoutParameters = lp;
                txt.Visibility = ViewStates.Visible;

                PR_Extensions.ApplyMMText(txt, title, true);

                layoutCustom.AddView(txt);
            }

            if (!string.IsNullOrEmpty(imgURL))
            {
                ImageView img = new ImageView(this);
                var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                lp.SetMargins(0, 5, 0, 5);
                img.LayoutParameters = lp;
                img.Visibility = ViewStates.Visible;

                // The view is added before the load starts, so the placeholder takes its space
                // while Picasso fetches the image.
                layoutCustom.AddView(img);

                try
                {
                    if (img != null && !string.IsNullOrEmpty(imgURL))
                    {
                        Picasso.With(this).Load(imgURL)
                            .Placeholder(Resource.Drawable.image_place_holder)
                            .Error(Resource.Drawable.image_place_holder)
                            .Into(img);
                    }
                }
                catch (System.Exception ex)
                {
                }
            }

            if (!string.IsNullOrEmpty(description))
            {
                TextView txt = new TextView(this);
                var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                lp.SetMargins(0, 5, 0, 5);
                txt.LayoutParameters = lp;
                txt.Visibility = ViewStates.Visible;

                // Descriptions pass false to ApplyMMText and titles pass true, matching the header
                // fields in ApplyDetails.
                PR_Extensions.ApplyMMText(txt, description, false);

                layoutCustom.AddView(txt);
            }
        }

        /// <summary>
        /// Sponsor call-to-action. The label comes from news.button_text, and a tap opens
        /// deeplink_url through OpenURL.
        /// </summary>
        private void AddDownloadButton(String deeplinkURL)
        {
            if (!string.IsNullOrEmpty(deeplinkURL))
            {
                Button btn = new Button(this);
                var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                lp.SetMargins(0, 5, 0, 5);
                btn.LayoutParameters = lp;
                btn.Visibility = ViewStates.Visible;

                // Added after the content blocks, so it sits at the end of the custom area.
                layoutCustom.AddView(btn);

                PR_Extensions.ApplyMMText(btn, news.button_text, true);
                btn.SetBackgroundColor(Color.Red);
                btn.SetTextColor(Color.White);
                btn.Click += BtnDownload_Click;
            }
        }

        private void BtnDownload_Click(object sender, EventArgs e)
        {
            OpenURL(news.deeplink_url);
        }

        /// <summary>
        /// Runs only when the share dialog reports success. Cancel and error only show a toast and
        /// report nothing.
        /// </summary>
        void HandleShareSuccess()
        {
            RunOnUiThread(() =>
            {
                // Reports the item this screen shows. No callback is passed, so the result of the
                // share report is ignored.
                PR_News.ShareNews(news.my_id, null);
            });
        }

        void HandleShareCancelled()
        {
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, "Cancelled share post", ToastLength.Long).Show();
            });
        }

        void HandleShareError()
        {
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, "Share post Error!", ToastLength.Long).Show();
            });
        }


        #region CallBack
        /// <summary>
        /// Reply to LikeNews or UnLikeNews. The dismiss runs on the calling thread. The like state
        /// is checked again on the UI thread, because OnLikeClicked already changed it.
        /// </summary>
        protected int callbackSocial(RestSharp.IRestResponse response)
        {
            AndHUD.Shared.Dismiss();

            RunOnUiThread(() =>
            {
                // The local like state was already changed in OnLikeClicked. A failed request
                // restores the stored user's likes; then the colour is redrawn, without animation.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    GlobalVariables.User = PR_User.User;
                ApplyLike(PR_User.HasLiked(news.my_id), false);
            });

            // Each callback here returns 0.
            return 0;
        }

        /// <summary>
        /// Reply to the detail request. A null reply or any status but OK shows a no-connection
        /// toast and returns without touching news. The body is then parsed by
        /// PR_Resource.LoadData, and only an inner status of 200 replaces the item.
        /// </summary>
        protected int callbackNews(RestSharp.IRestResponse response)
        {
            if (response == null || response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "No Internet Connection", ToastLength.Long).Show();
                });
                return 0;
            }

            int status = -1;
            var json = PR_Resource.LoadData(response.Content, out status);

            if (status == 200)
            {
                if (news.bIsAdvertisement)
                {
                    // An advertisement reply is converted to a PR_News, so the rest of the screen
                    // handles both kinds the same way.
                    var ads = new PR_MobileAdvertisement(json);
                    news = ads.ConvertToNews();
                    GlobalVariables.news = news;
                }
                else
                {
                    // A fresh object is filled and then swapped in, so news never holds a
                    // half-filled item.
                    PR_News tempnews = new PR_News();
                    // Load Resource
                    tempnews.SetFullData(json);
                    news = tempnews;
                    GlobalVariables.news = news;
                }

                // ApplyDetails starts on a pool thread because it calls ProcessTexts before
                // posting its view work to the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    ApplyDetails();
                });
            }
            else
            {
                // On an inner status other than 200 nothing is redrawn, so the minimal details
                // stay on screen.
                AndHUD.Shared.Dismiss();
            }

            return 0;
        }

        /// <summary>
        /// Reply to SaveDeleteNewsPost. The icon is redrawn from PR_User whatever the status, and
        /// the Success toast shows only for an inner status of 200.
        /// </summary>
        protected int callbackBookmark(RestSharp.IRestResponse response)
        {
            AndHUD.Shared.Dismiss();

            RunOnUiThread(() =>
            {
                int status = -1;
                var json = PR_Resource.LoadData(response.Content, out status);

                CheckBookmark();

                if (status == 200)
                {
                    Toast.MakeText(this, "Success", ToastLength.Short).Show();
                }
            });

            return 0;
        }



        #endregion
    }
}
