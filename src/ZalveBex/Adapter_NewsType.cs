/*
 * Binds a list of PR_NewsType to rows that show a title and a tick, with the tick visible only
 * when PR_User reports a subscription to that type. A row click passes from the view holder to
 * OnClick and out through the ItemClick event with the row position. The owner decides what a
 * click does; nothing in the adapter changes a subscription.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Media;

using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Views.Animations;

using Square.Picasso;
using ImageViews.Rounded;
using Quadevel;

namespace ZalveBex
{
    public class Adapter_NewsType : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Holds the caller's list by reference, so changes the owner makes appear after
        /// RecyclerView is notified of them.
        /// </summary>
        List<PR_NewsType> mNewsTypes;

        public Adapter_NewsType(List<PR_NewsType> news_types) : base()
        {
            mNewsTypes = news_types;
        }

        public event EventHandler<int> ItemClick;

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.list_item_news_type, parent, false);

            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
            ImageView imgTick = itemView.FindViewById<ImageView>(Resource.Id.imgTick);

            MyViewHolder vh = new MyViewHolder(itemView, OnClick)
            {
                txtTitle = txtTitle,
                imgTick = imgTick
            };

            return vh;
        }

        public class MyViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public View mMainView { get; set; }
            public ImageView imgTick { get; set; }
            public TextView txtTitle { get; set; }

            public MyViewHolder(View itemView, Action<int> listener) : base(itemView)
            {
                mMainView = itemView;

                // base.Position is read when the click happens, not when the holder is built, so a
                // recycled holder reports the row it currently shows.
                itemView.Click += (sender, e) => listener(base.Position);

            }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;

            CheckCategory(mNewsTypes[position],myHolder);

            PR_Extensions.ApplyMMText(myHolder.txtTitle, PR_Utility.ParseString(mNewsTypes[position].title, "mm", false), true);


            // This check runs on every bind, so a subscription change shows once the row is
            // rebound.
            if (PR_User.HasSubscribedToNewsType(mNewsTypes[position].my_id))
            {
                myHolder.imgTick.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible rather than Gone keeps the tick's space, so titles line up whether or
                // not a row is ticked.
                myHolder.imgTick.Visibility = ViewStates.Invisible;
            }
        }

        void CheckCategory(PR_NewsType blogPost, MyViewHolder myHolder)
        {
        }

        public override int ItemCount => mNewsTypes.Count;

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }
             
    }
}
