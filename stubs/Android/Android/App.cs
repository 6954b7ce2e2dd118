// Stand-in for the Android host: Android.App (activities, the application, dialogs and the
// attributes the build reads). The lifecycle is driven by the Device (Android.Host).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : ContextWrapper
    {
        static readonly Application context = new Application();

        public static Context Context
        {
            get { return context; }
        }
    }

    public class Activity : ContextThemeWrapper
    {
        internal readonly FrameLayout content;
        internal IMenu optionsMenu;
        internal Device device;

        public Activity()
        {
            content = new FrameLayout(this);
            content.Id = Android.Resource.Id.Content;
        }

        public Intent Intent { get; set; }

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        /// <summary>
        /// Empty here, so a subclass that skips base.OnCreate still runs, whereas Android throws
        /// SuperNotCalledException when an activity's OnCreate does not call the base.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void SetContentView(int layoutResID)
        {
            content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, content, true);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return content.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            Device.RunOnUiThread(this, action);
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Device.Finish(this);
        }

        /// <summary>The activity creates no managed dialogs (it has no OnCreateDialog), so this throws as Android does.</summary>
        public void ShowDialog(int id)
        {
            throw new Java.Lang.IllegalArgumentException("Activity#onCreateDialog did not create a dialog for id " + id);
        }

        internal void PerformCreate()
        {
            // The bundle is always null here, so OnCreate never receives saved state, whereas
            // Android passes the saved Bundle when it recreates an activity.
            OnCreate(null);
        }

        /// <summary>The title and subtitle shown above the screen (the action bar's).</summary>
        internal virtual string[] BarTitles()
        {
            return new[] { Title, null };
        }
    }

    public class Dialog : Java.Lang.Object
    {
        internal Activity owner;
        internal string title;
        internal string message;
        internal readonly List<DialogButton> buttons = new List<DialogButton>();

        public Dialog(Context context)
        {
            owner = context as Activity;
        }

        internal bool IsShowing { get; private set; }

        public void Show()
        {
            IsShowing = true;
            Device.ShowDialog(this);
        }

        public void Dismiss()
        {
            IsShowing = false;
            Device.DismissDialog(this);
        }

        internal void AddButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons.RemoveAll(b => b.Which == which);
            buttons.Add(new DialogButton { Which = which, Text = text, Handler = handler });
        }

        /// <summary>Presses the button (-1 positive, -2 negative): its handler runs with the dialog as sender, then the dialog closes.</summary>
        internal bool Press(int which)
        {
            DialogButton button = buttons.Find(b => b.Which == which);
            if (button == null) return false;
            if (button.Handler != null) button.Handler(this, new DialogClickEventArgs(which));
            if (IsShowing) Dismiss();
            return true;
        }

        internal sealed class DialogButton
        {
            internal int Which;
            internal string Text;
            internal EventHandler<DialogClickEventArgs> Handler;
        }
    }
}
