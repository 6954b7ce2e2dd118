/*
 * Shows news categories in a RecyclerView, one row per PR_CategoryNews, with a tick on each
 * category the user has subscribed to. The constructor keeps the caller's list itself, so
 * ItemCount and binding follow later changes to it. A tap on a row reaches ItemClick as that row's
 * position, through OnClick.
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

namespace ZalveBex
{
    public class Adapter_Category : RecyclerView.Adapter
    {
        private List<PR_CategoryNews> mCategories;

        public event EventHandler<int> ItemClick;

        public Adapter_Category(List<PR_CategoryNews> categories)
        {
            mCategories = categories;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_country, parent, false);
            TextView txtTitle = itemView.FindViewById<TextView>(Resource.Id.title);
            ImageView imgTick = itemView.FindViewById<ImageView>(Resource.Id.btnTick);
            // The click handler is attached here, once per holder. A holder recycled for another
            // row therefore does not pick up a second handler.
            MyViewHolder recCell = new MyViewHolder(itemView, OnClick)
            {txtTitle = txtTitle, imgTick = imgTick };
            return recCell;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyViewHolder myHolder = holder as MyViewHolder;

            // The title text is taken from the category's title by PR_Utility.ParseString with the
            // "mm" key before being applied.
            PR_Extensions.ApplyMMText(myHolder.txtTitle, PR_Utility.ParseString(mCategories[position].title, "mm", false), true);

            // Both branches set the visibility because holders are recycled and may still show the
            // previous row's tick. Invisible, unlike Gone, keeps the tick's layout space.
            if (PR_User.HasSubscribedToCategory(mCategories[position].my_id))
                myHolder.imgTick.Visibility = ViewStates.Visible;
            else
                myHolder.imgTick.Visibility = ViewStates.Invisible;
        }

        public override int ItemCount
        {
            get
            {
                return mCategories.Count;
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

            public ImageView imgTick { get; set; } 

            public TextView txtTitle { get; set; }


            public MyViewHolder(View itemView, Action<int> listener)
                : base(itemView)
            {
                mMainView = itemView;
                // Position is read when the tap happens, not when the holder is made. It therefore
                // names whichever row the holder shows at that moment.
                itemView.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
