/*
 * Binds PR_Comment items into the row_news layout, showing each commenter's profile picture, name,
 * update time and like count. Views are found once per holder in OnCreateViewHolder and filled per
 * position in OnBindViewHolder. Only a tap on the whole row is reported, as its position through
 * OnClick and the ItemClick event. The button and text views stored on the holder get no listeners
 * in this adapter.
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

using Quadevel;

using Square.Picasso;


namespace ZalveBex
{
    public class Adapter_Comments : RecyclerView.Adapter
    {
        /// <summary>
        /// The caller's list is kept by reference. ItemCount and binding both read it directly.
        /// </summary>
        private List<PR_Comment> mComments;

        public event EventHandler<int> ItemClick;

        public Adapter_Comments(List<PR_Comment> comments)
        {
            mComments = comments;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The row_news layout is inflated here, so every id looked up below must exist in that
            // layout.
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.row_news, parent, false);
            ImageView imgIcon = itemView.FindViewById<ImageView>(Resource.Id.img_icon);
            ImageButton btnMore = itemView.FindViewById<ImageButton>(Resource.Id.btnMore);
            ImageButton btnLike = itemView.FindViewById<ImageButton>(Resource.Id.btnLike);
            ImageButton btnReply = itemView.FindViewById<ImageButton>(Resource.Id.btnReply);
            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.title);
            TextView txtTime = itemView.FindViewById<TextView>(Resource.Id.time);
            TextView txtStatus = itemView.FindViewById<TextView>(Resource.Id.status);
            TextView txtLike = itemView.FindViewById<TextView>(Resource.Id.txtLike);
            TextView txtReply = itemView.FindViewById<TextView>(Resource.Id.txtReply);
         
            // Only the row click is wired, through the constructor. The initialiser just stores
            // the found views for binding.
            MyViewHolder recCell = new MyViewHolder(itemView, OnClick)
            {
                imgIcon = imgIcon,
                btnMore = btnMore,
                btnLike = btnLike,
                btnReply = btnReply,
                txtTitle = txtTitle,
                txtTime = txtTime,
                txtStatus = txtStatus,
                txtLike = txtLike,
                txtReply = txtReply,
            };
            return recCell;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;

            // The default picture is set before the download starts, so a recycled row does not
            // show a stale picture.
            myHolder.imgIcon.SetImageResource(Resource.Drawable.profile);
            try
            {
                // fb_id comes from the comment's user_info. It is formatted into a Facebook Graph
                // profile-picture address for the large size.
                string fbId = PR_Utility.ParseString(mComments[position].user_info, "fb_id");
                string url_final = string.Format("http://graph.facebook.com/{0}/picture?type={1}", fbId, "large");
                if (myHolder.imgIcon != null && !string.IsNullOrEmpty(url_final))
                {
                    // The profile drawable is used as both the placeholder and the error image.
                    Picasso.With(myHolder.mMainView.Context).Load(url_final).Placeholder(Resource.Drawable.profile).Error(Resource.Drawable.profile).Into(myHolder.imgIcon);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while loading image : " + e.ToString());
            }

            PR_Extensions.ApplyMMText(myHolder.txtTitle, PR_Utility.ParseString(mComments[position].user_info, "name"), true);
           
            // updated_at passes through GetHumandate to give the time text.
            PR_Extensions.ApplyMMText(myHolder.txtTime, PR_Extensions.GetHumandate(mComments[position].updated_at, true), true);

            // The like count is formatted into the status line; for example, likes_count 5 shows
            // "5 likes".
            PR_Extensions.ApplyMMText(myHolder.txtStatus, string.Format("{0} likes", mComments[position].likes_count), true);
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

        public class MyViewHolder : RecyclerView.ViewHolder
        {
            public View mMainView { get; set; }

            public ImageView imgIcon { get; set; }

            public ImageButton btnMore { get; set; }
            public ImageButton btnLike { get; set; }
            public ImageButton btnReply { get; set; }


            public TextView txtTitle { get; set; }
            public TextView txtTime { get; set; }

            public TextView txtStatus { get; set; }

            public TextView txtLike { get; set; }
            public TextView txtReply { get; set; }

            public MyViewHolder(View itemView, Action<int> listener)
                : base(itemView)
            {
                mMainView = itemView;
                // The position is read when the tap happens, not when the holder is built.
                itemView.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
