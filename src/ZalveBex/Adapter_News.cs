/*
 * Fills RecyclerView rows from PR_News items, each with an image, title, author, time and counts.
 * An advertisement row shows a sponsor line instead of the social bar. OnCreateViewHolder finds
 * the views once and wires every tap target to position-based callbacks. OnBindViewHolder resets
 * the image and sets the texts, visibility and like colour for the current row. Taps on more,
 * share and comment only raise public events. A like tap also flips the item's entry in
 * GlobalVariables.User.likesTable and recolours the tapped row with an animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Graphics;
using Android.Text;
using Android.Text.Util;
using Android.Text.Style;
using Android.Util;

using Quadevel;

using Square.Picasso;
using Android.Text.Method;
using Android.Media;
using Android.Graphics.Drawables;
using Android.Text.Format;
using Android.Views.Animations;

namespace ZalveBex
{
    public class Adapter_News : RecyclerView.Adapter
    {
        private List<PR_News> mNews;
        /// <summary>
        /// ApplyTitle posts its text update through this activity's RunOnUiThread.
        /// </summary>
        private Activity curActivity;

        /// <summary>
        /// Set on every bind and used by ApplyTitle, which acts on whichever holder was bound
        /// last.
        /// </summary>
        MyViewHolder myHolder;
        /// <summary>
        /// Set from the parent in each OnCreateViewHolder call, so it holds the context of the last
        /// parent that created a holder. ApplyLike uses it to load the like animation.
        /// </summary>
        Context myContext;
        public event EventHandler<int> ItemClick;
        public event EventHandler<int> OnMoreClicked;
        public event EventHandler<int> OnLikeClicked;
        public event EventHandler<int> OnShareClicked;
        public event EventHandler<int> OnCommentClicked;
       

        public Adapter_News(List<PR_News> news, Activity curActivity)
        {
            mNews = news;
            this.curActivity = curActivity;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.row_news, parent, false);
            // Overwrites the shared context field on every holder creation.
            myContext = parent.Context;
            View viewLike = itemView.FindViewById<View>(Resource.Id.viewLike);
            View viewShare = itemView.FindViewById<View>(Resource.Id.viewShare);
            View viewComment = itemView.FindViewById<View>(Resource.Id.viewComment);
            View linebreak = itemView.FindViewById<View>(Resource.Id.linebreak);

            FrameLayout frameLayoutSponsor = itemView.FindViewById<FrameLayout>(Resource.Id.framelayoutSponsor);
            LinearLayout linearLayoutSocial = itemView.FindViewById<LinearLayout>(Resource.Id.llSocial);
            ImageView imgIcon = itemView.FindViewById<ImageView>(Resource.Id.img_icon);
            ImageButton btnMore = itemView.FindViewById<ImageButton>(Resource.Id.btnMore);
            ImageButton btnLike = itemView.FindViewById<ImageButton>(Resource.Id.btnLike);
            ImageButton btnShare = itemView.FindViewById<ImageButton>(Resource.Id.btnShare);
            ImageButton btnComment = itemView.FindViewById<ImageButton>(Resource.Id.btnComment);
            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.title);
            TextView txtTime = itemView.FindViewById<TextView>(Resource.Id.time);
            TextView txtStatus = itemView.FindViewById<TextView>(Resource.Id.status);
            TextView txtLike = itemView.FindViewById<TextView>(Resource.Id.txtLike);
            TextView txtShare = itemView.FindViewById<TextView>(Resource.Id.txtShare);
            TextView txtComment = itemView.FindViewById<TextView>(Resource.Id.txtComment);
            TextView txtSponsor = itemView.FindViewById<TextView>(Resource.Id.txtSponsor);


            // The initialiser fills the view properties after the constructor has attached the row
            // click.
            MyViewHolder recCell = new MyViewHolder(itemView, OnClick)
            {
                imgIcon = imgIcon,
                btnMore = btnMore,
                btnLike = btnLike,
                btnShare = btnShare,
                btnComment = btnComment,
                txtTitle = txtTitle,
                viewLike = viewLike,
                viewShare = viewShare,
                viewComment = viewComment,
                linebreak = linebreak,
                frameLayoutSponsor = frameLayoutSponsor,
                linearLayoutSocial = linearLayoutSocial,
                txtTime = txtTime,
                txtStatus = txtStatus,
                txtLike = txtLike,
                txtShare = txtShare,
                txtComment = txtComment,
                txtSponsor = txtSponsor,
            };
            // The like callback is wrapped in a lambda that captures recCell. OnLike can then
            // recolour this exact holder, rather than the myHolder field left by the last bind.
            recCell.InitialiseListeners(OnMore, position => OnLike(recCell, position), OnShare, OnComment);
            return recCell;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;
            // Saved for ApplyTitle, which acts on this field rather than on a holder passed to it.
            this.myHolder = myHolder;
            // The like colour is set on every bind because a recycled holder still carries the
            // colour of its previous row.
            CheckLiked(mNews[position], myHolder);
            // Reset to the default picture so a recycled row does not show the previous item's
            // image while loading.
            myHolder.imgIcon.SetImageResource(Resource.Drawable.profile);
            try
            {
                string newsimage_url = mNews[position].image_url;

                // A null or empty image_url skips the download, so the default picture stays.
                if (myHolder.imgIcon != null && !string.IsNullOrEmpty(newsimage_url))
                {
                    Picasso.With(myHolder.mMainView.Context).Load(newsimage_url).Placeholder(Resource.Drawable.profile).Error(Resource.Drawable.profile).Into(myHolder.imgIcon);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while loading image : " + e.ToString());
            }
            
            PR_Extensions.ApplyMMText(myHolder.txtTitle, mNews[position].title, true);

            // Each branch sets all four visibilities, because a recycled holder may last have
            // shown the other kind of row.
            if (mNews[position].bIsAdvertisement)
            {
                myHolder.linebreak.Visibility = ViewStates.Gone;
                myHolder.linearLayoutSocial.Visibility = ViewStates.Gone;
                myHolder.frameLayoutSponsor.Visibility = ViewStates.Visible;
                myHolder.txtSponsor.Visibility = ViewStates.Visible;

                // For an advertisement, the time line shows a fixed prompt and the status line
                // shows only views. The author appears in the sponsor line instead.
                PR_Extensions.ApplyMMText(myHolder.txtTime, "Read more details ...", true);
                PR_Extensions.ApplyMMText(myHolder.txtStatus, string.Format("{0} views", mNews[position].view_count), true);

                myHolder.txtSponsor.Text = "Sponsored by " + mNews[position].author_name;
            }
            else
            {
                myHolder.linebreak.Visibility = ViewStates.Visible;
                myHolder.linearLayoutSocial.Visibility = ViewStates.Visible;
                myHolder.frameLayoutSponsor.Visibility = ViewStates.Gone;
                myHolder.txtSponsor.Visibility = ViewStates.Gone;

                // Example: view_count 10, likes_count 2, comments_count 1, shares_count 0 give "10
                // views  2 likes  1 comments  0 shares ".
                PR_Extensions.ApplyMMText(myHolder.txtStatus, string.Format("{0} views  {1} likes  {2} comments  {3} shares ", mNews[position].view_count, mNews[position].likes_count, mNews[position].comments_count, mNews[position].shares_count), true);
                // Author name followed by the human-readable posted_at in brackets.
                PR_Extensions.ApplyMMText(myHolder.txtTime, string.Format("{0} ({1})", mNews[position].author_name, PR_Extensions.GetHumandate(mNews[position].posted_at, true)), true);

            }
        }

        private void ApplyTitle(int position)
        {
            // The item's ProcessTextsMin is run first. The title is then applied on the UI thread,
            // with the last argument false rather than the true used when binding.
            mNews[position].ProcessTextsMin();

            curActivity.RunOnUiThread(() => { PR_Extensions.ApplyMMText(myHolder.txtTitle, mNews[position].title, false); });
        }

        /// <summary>
        /// Only news.my_id is read; ApplyLike colours the given holder.
        /// </summary>
        private void CheckLiked(PR_News news, MyViewHolder myHolder)
        {
            ApplyLike(myHolder, PR_User.HasLiked(news.my_id));
        }

        /// <summary>
        /// Red marks a liked item and dark slate grey an unliked one. The button tint and the count
        /// text change together. The animation runs only when bShowAnimation is true, which OnLike
        /// passes, so plain binds do not animate.
        /// </summary>
        void ApplyLike(MyViewHolder myHolder, bool isLiked, bool bShowAnimation = false)
        {
            if (isLiked)
            {
                myHolder.btnLike.SetColorFilter(Android.Graphics.Color.Red);
                myHolder.txtLike.SetTextColor(Android.Graphics.Color.Red);
            }
            else
            {
                myHolder.btnLike.SetColorFilter(Android.Graphics.Color.DarkSlateGray);
                myHolder.txtLike.SetTextColor(Android.Graphics.Color.DarkSlateGray);
            }
            if (bShowAnimation)
                myHolder.btnLike.StartAnimation(AnimationUtils.LoadAnimation(myContext, Resource.Drawable.FlyIn));
        }

        public override int ItemCount
        {
            get
            {
                // The row count is the current size of the caller's list.
                return mNews.Count;
            }
        }

        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }
        void OnMore(int position)
        {
            if (OnMoreClicked != null)
                OnMoreClicked(this, position);
        }
        /// <summary>
        /// Subscribers are told first. Then the local like state is flipped, so a subscriber still
        /// sees the state from before the tap. A row without a position (a pending change) is
        /// ignored.
        /// </summary>
        void OnLike(MyViewHolder myHolder, int position)
        {
            if (position == RecyclerView.NoPosition)
                return;
            if (OnLikeClicked != null)
                OnLikeClicked(this, position);


            // Logs the title of the item being toggled.
            System.Console.WriteLine("Liking post for : " + mNews[position].title);
            string newsID = mNews[position].my_id;
            // Read before any change, so hasLiked is the state from before the tap and the new
            // state is its negation.
            bool hasLiked = PR_User.HasLiked(newsID);

            // Example: for an unliked item, the entry is set to true and the row turns red with
            // the animation. For a liked item, the entry is removed if present and the row turns
            // grey.
            if (!hasLiked)
                GlobalVariables.User.likesTable[newsID] = true;
            else if (GlobalVariables.User.likesTable.Contains(newsID))
                GlobalVariables.User.likesTable.Remove(newsID);

            ApplyLike(myHolder, !hasLiked,true);
        }
        void OnShare(int position)
        {
            if (OnShareClicked != null)
                OnShareClicked(this, position);
        }
        void OnComment(int position)
        {
            if (OnCommentClicked != null)
                OnCommentClicked(this, position);
        }
        public class MyViewHolder : RecyclerView.ViewHolder
        {
            public View mMainView { get; set; }

            public View viewLike{ get; set; }
            public View viewShare{ get; set; }
            public View viewComment { get; set; }

            public View linebreak { get; set; }
            public FrameLayout frameLayoutSponsor { get; set; }
            public LinearLayout linearLayoutSocial { get; set; }

            public TextView txtSponsor { get; set; }
            
            public ImageView imgIcon { get; set; }

            public ImageButton btnMore { get; set; }
            public ImageButton btnLike { get; set; }
            public ImageButton btnShare { get; set; }
            public ImageButton btnComment { get; set; }


            public TextView txtTitle { get; set; }
            public TextView txtTime { get; set; }

            public TextView txtStatus { get; set; }

            public TextView txtLike { get; set; }
            public TextView txtShare { get; set; }
            public TextView txtComment { get; set; }

            public MyViewHolder(View itemView, Action<int> listener)
                : base(itemView)
            {
                mMainView = itemView;
                // AdapterPosition is read at tap time, so it reflects the holder's current place
                // in the adapter.
                itemView.Click += (sender, e) => listener(base.AdapterPosition);
            }
            /// <summary>
            /// Must run after the properties are set. Like, share and comment each get three tap
            /// targets (button, text and surrounding view), and each target reports the same
            /// position.
            /// </summary>
            public void InitialiseListeners(Action<int> listenerMore, Action<int> listenerLike, Action<int> listenerShare,Action<int> listenerComment)
            {
                // The more button passes the current adapter position to listenerMore.
                btnMore.Click += (sender, e) => listenerMore(base.AdapterPosition);
                btnLike.Click += (sender, e) => listenerLike(base.AdapterPosition);
                btnShare.Click += (sender, e) => listenerShare(base.AdapterPosition);
                btnComment.Click += (sender, e) => listenerComment(base.AdapterPosition);

                txtLike.Click += (sender, e) => listenerLike(base.AdapterPosition);
                txtShare.Click += (sender, e) => listenerShare(base.AdapterPosition);
                txtComment.Click += (sender, e) => listenerComment(base.AdapterPosition);

                viewLike.Click += (sender, e) => listenerLike(base.AdapterPosition);
                viewShare.Click += (sender, e) => listenerShare(base.AdapterPosition);
                viewComment.Click += (sender, e) => listenerComment(base.AdapterPosition);
            }
        }
    }
}
