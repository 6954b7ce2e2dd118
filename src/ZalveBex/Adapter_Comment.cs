/*
 * Binds PR_Comment items to RecyclerView rows, each showing the commenter's profile picture, name,
 * comment text and a readable update time. Views are looked up once in OnCreateViewHolder and kept
 * on MyViewHolder, and OnBindViewHolder fills them for the current position. Taps on the row, the
 * more button and the like and reply controls come back as row positions through OnClick, OnMore,
 * OnLike and OnReply. These raise the matching public events; the adapter changes no data itself
 * on a tap.
 */
using System;
using System.Collections.Generic;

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

namespace ZalveBex
{
    public class Adapter_Comment : RecyclerView.Adapter
    {
        /// <summary>
        /// This is the list the caller passed in, not a copy. Positions reported by the events
        /// index into it.
        /// </summary>
        private List<PR_Comment> mComments;

        public event EventHandler<int> ItemClick;
        public event EventHandler<int> OnMoreClicked;
        public event EventHandler<int> OnLikeClicked;
        public event EventHandler<int> OnReplyClicked;

        public Adapter_Comment(List<PR_Comment> comments)
        {
            mComments = comments;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.row_comment, parent, false);

            View viewLike = itemView.FindViewById<View>(Resource.Id.viewLike);
            View viewReply = itemView.FindViewById<View>(Resource.Id.viewReply);

            ImageView imgIcon = itemView.FindViewById<ImageView>(Resource.Id.img_icon);
            ImageButton btnMore = itemView.FindViewById<ImageButton>(Resource.Id.btnMore);
            ImageButton btnLike = itemView.FindViewById<ImageButton>(Resource.Id.btnLike);
            ImageButton btnReply = itemView.FindViewById<ImageButton>(Resource.Id.btnReply);
            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.title);
            TextView txtTime = itemView.FindViewById<TextView>(Resource.Id.time);
            TextView txtComment = itemView.FindViewById<TextView>(Resource.Id.txtComment);
            TextView txtLike = itemView.FindViewById<TextView>(Resource.Id.txtLike);
            TextView txtReply = itemView.FindViewById<TextView>(Resource.Id.txtReply);
         
            // The object initialiser sets the view properties after the constructor has run. The
            // constructor only needs the item view to attach the row click.
            MyViewHolder recCell = new MyViewHolder(itemView, OnClick)
            {
                imgIcon = imgIcon,
                btnMore = btnMore,
                btnLike = btnLike,
                btnReply = btnReply,
                viewLike = viewLike,
                viewReply = viewReply,
                txtTitle = txtTitle,
                txtTime = txtTime,
                txtComment = txtComment,
                txtLike = txtLike,
                txtReply = txtReply,
            };
            // Must come after the initialiser, because it subscribes to the buttons and views set
            // there. Running it once per holder here, not in binding, keeps recycled holders from
            // stacking handlers.
            recCell.InitialiseListeners(OnMore, OnLike, OnReply);
            return recCell;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;

            // Called on every bind with the item and the holder being filled.
            CheckBookmark(mComments[position], myHolder);
            // Reset to the default picture first, so a recycled row does not keep showing the
            // previous commenter's picture while the new one loads.
            myHolder.imgIcon.SetImageResource(Resource.Drawable.profile);
            try
            {
                // fb_id is parsed out of the user_info field and placed into a Facebook Graph
                // profile-picture address that asks for the large size.
                string fb_id = PR_Utility.ParseString(mComments[position].user_info, "fb_id");

                string url_final = string.Format("http://graph.facebook.com/{0}/picture?type={1}",fb_id, "large");
                if (myHolder.imgIcon != null && !string.IsNullOrEmpty(url_final))
                {
                    // Picasso shows the profile drawable while loading and again if the download
                    // fails.
                    Picasso.With(myHolder.mMainView.Context).Load(url_final).Placeholder(Resource.Drawable.profile).Error(Resource.Drawable.profile).Into(myHolder.imgIcon);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while loading image : " + e.ToString());
            }

            // The name shown comes from the "name" entry parsed out of the same user_info field.
            PR_Extensions.ApplyMMText(myHolder.txtTitle, PR_Utility.ParseString(mComments[position].user_info, "name"), true);

            PR_Extensions.ApplyMMText(myHolder.txtComment, mComments[position].comment, true);

            // updated_at is turned into a human-readable date by GetHumandate before it is shown.
            PR_Extensions.ApplyMMText(myHolder.txtTime, PR_Extensions.GetHumandate(mComments[position].updated_at,true),true);
        }

        private void CheckBookmark(PR_Comment blogPost, MyViewHolder myHolder)
        {
        }

        public override int ItemCount
        {
            get
            {
                return mComments.Count;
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
        void OnLike(int position)
        {
            if (OnLikeClicked != null)
                OnLikeClicked(this, position);
        }
        void OnReply(int position)
        {
            if (OnReplyClicked != null)
                OnReplyClicked(this, position);
        }
        public class MyViewHolder : RecyclerView.ViewHolder
        {
            public View mMainView { get; set; }
            public View viewLike { get; set; }
            public View viewReply { get; set; }

            public ImageView imgIcon { get; set; }

            public ImageButton btnMore { get; set; }
            public ImageButton btnLike { get; set; }
            public ImageButton btnReply { get; set; }

            public TextView txtTitle { get; set; }
            public TextView txtTime { get; set; }

            public TextView txtComment { get; set; }

            public TextView txtLike { get; set; }
            public TextView txtReply { get; set; }

            public MyViewHolder(View itemView, Action<int> listener)
                : base(itemView)
            {
                mMainView = itemView;
                // Position is read at tap time, so it names the row the holder currently shows.
                itemView.Click += (sender, e) => listener(base.Position);
            }
            /// <summary>
            /// Every property used here must already be set. Subscribing to a null one throws a
            /// NullReferenceException.
            /// </summary>
            public void InitialiseListeners(Action<int> listenerMore, Action<int> listenerLike, Action<int> listenerReply)
            {
                // The more button reports the current row position to listenerMore.
                btnMore.Click += (sender, e) => listenerMore(base.Position);
                btnLike.Click += (sender, e) => listenerLike(base.Position);
                btnReply.Click += (sender, e) => listenerReply(base.Position);

                // Like and reply each have three tap targets: the button, the text and the
                // surrounding view. All three report the same position.
                txtLike.Click += (sender, e) => listenerLike(base.Position);
                txtReply.Click += (sender, e) => listenerReply(base.Position);

                viewLike.Click += (sender, e) => listenerLike(base.Position);
                viewReply.Click += (sender, e) => listenerReply(base.Position);
            }
        }
    }
}
