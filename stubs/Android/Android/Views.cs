// Stand-in for the Android host: Android.Views (the view tree, inflaters, menus) and
// Android.Views.Animations. Views hold state only; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        internal string themeName;

        public virtual void SetTheme(int resid)
        {
            string kind;
            themeName = AppResources.Name(resid, out kind);
        }
    }

    public class View : Java.Lang.Object
    {
        ViewGroup parent;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Clickable { get; set; }

        public bool Enabled { get; set; } = true;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        internal ViewGroup ParentGroup
        {
            get { return parent; }
            set { parent = value; }
        }

        public event EventHandler Click;

        internal bool HasClickHandler
        {
            get { return Click != null; }
        }

        public bool PerformClick()
        {
            EventHandler handler = Click;
            if (handler == null) return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }

        public void SetCameraDistance(float distance)
        {
        }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            AddView(child, -1);
        }

        internal void AddView(View child, int index)
        {
            if (child.ParentGroup != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.ParentGroup = this;
            if (index < 0) children.Add(child); else children.Insert(index, child);
        }

        internal void RemoveView(View view)
        {
            if (children.Remove(view)) view.ParentGroup = null;
        }

        internal void RemoveAllViews()
        {
            foreach (View child in children) child.ParentGroup = null;
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject
        {
            void OnGlobalLayout();
        }
    }

    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return LayoutParser.Inflate(context, resource, root, attachToRoot);
        }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem FindItem(int id);
        void Clear();
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        View ActionView { get; }
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetTitle(string title);
        IMenuItem SetChecked(bool @checked);
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            LayoutParser.InflateMenu(context, menuRes, menu);
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            AppResources.File(id, null);
            // Returns an animation with no settings whatever the resource holds; Android builds it
            // from the resource's XML.
            return new Animation();
        }
    }

    public interface IInterpolator : Android.Runtime.IJavaObject
    {
    }

    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        public OvershootInterpolator(float tension)
        {
        }
    }
}
