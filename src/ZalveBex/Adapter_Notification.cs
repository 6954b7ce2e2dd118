/*
 * Fills notification rows from PR_Notification items. Each row shows the acting user's picture, a
 * sentence naming what they did, the related post's title and the update time. Views are found
 * once per holder in OnCreateViewHolder and filled per position in OnBindViewHolder. A row tap
 * reaches ItemClick as its position through OnClick.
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
    public class Adapter_Notification : RecyclerView.Adapter
    {
        /// <summary>
        /// The caller's list is kept by reference, and ItemCount reads its size.
        /// </summary>
        private List<PR_Notification> mNotifications;
        MyViewHolder myHolder;
        Context myContext;

        public event EventHandler<int> ItemClick;

        public Adapter_Notification(List<PR_Notification> notifications)
        {
            mNotifications = notifications;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.row_notification, parent, false);
            // Overwritten with the parent's context on each holder creation.
            myContext = parent.Context;
            ImageView imgIcon = itemView.FindViewById<ImageView>(Resource.Id.img_icon);

            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.title);
            TextView txtDescription = itemView.FindViewById<TextView>(Resource.Id.description);

            TextView txtTime = itemView.FindViewById<TextView>(Resource.Id.time);
         
            // Only the row click is wired; the initialiser stores the found views for binding.
            MyViewHolder recCell = new MyViewHolder(itemView, OnClick)
            {
                imgIcon = imgIcon,
                txtTitle = txtTitle,
                txtDescription = txtDescription,

                txtTime = txtTime,
                
            };
            return recCell;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;
            this.myHolder = myHolder;

            // The default picture is set first, so a recycled row does not keep the previous
            // user's picture during loading.
            myHolder.imgIcon.SetImageResource(Resource.Drawable.profile);
            try
            {
                string avatarUrl = mNotifications[position].user_profile_url;

                // A null or empty user_profile_url skips the download and leaves the default
                // picture.
                if (myHolder.imgIcon != null && !string.IsNullOrEmpty(avatarUrl))
                {
                    Picasso.With(myHolder.mMainView.Context).Load(avatarUrl).Placeholder(Resource.Drawable.profile).Error(Resource.Drawable.profile).Into(myHolder.imgIcon);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while loading image : " + e.ToString());
            }

            string title;
            // The acting user's name is parsed from the "name" entry of user_info.
            string name = PR_Utility.ParseString(mNotifications[position].user_info, "name");

            // The type picks the sentence by exact string match. For example, "like" with name N
            // gives "N liked the following post." Any other value, including null, reaches default
            // and leaves the title empty.
            switch (mNotifications[position].type)
            {
                case "like":
                    title = string.Format("{0} liked the following post.", name);
                    break;
                case "comment":
                    title = string.Format("{0} commented on the following post.", name);
                    break;
                case "share":
                    title = string.Format("{0} shared the following post.", name);
                    break;
                default:
                    title = "";
                    break;
            }

            PR_Extensions.ApplyMMText(myHolder.txtTitle, title, true);
            // The description is the "title" entry parsed out of the notification's news value,
            // which is the post the sentence refers to.
            PR_Extensions.ApplyMMText(myHolder.txtDescription,  PR_Utility.ParseString(mNotifications[position].news, "title"), true);

            // updated_at is shown in human-readable form via GetHumandate.
            PR_Extensions.ApplyMMText(myHolder.txtTime, PR_Extensions.GetHumandate(mNotifications[position].updated_at, true), true);
        }

        public override int ItemCount
        {
            get
            {
                return mNotifications.Count;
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

            public TextView txtTitle { get; set; }
            public TextView txtDescription { get; set; }

            public TextView txtTime { get; set; }

            public MyViewHolder(View itemView, Action<int> listener)
                : base(itemView)
            {
                mMainView = itemView;
                // The position is taken when the tap happens, so it names the row the holder
                // currently shows.
                itemView.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
