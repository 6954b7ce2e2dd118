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
        internal bool destroyed;
        internal Device device;

        public Activity()
        {
            content = new FrameLayout(this);
            content.Id = Android.Resource.Id.Content;
        }

        public Intent Intent { get; set; }

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public Application Application
        {
            get { return (Application)Android.App.Application.Context; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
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

        public virtual void SetContentView(View view)
        {
            content.RemoveAllViews();
            content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return content.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)content.FindViewById(id);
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

        public void InvalidateOptionsMenu()
        {
            Device.Post(this, () => Device.CreateOptionsMenu(this));
        }

        public void ShowDialog(int id)
        {
            Dialog dialog = OnCreateDialog(id);
            if (dialog == null)
                throw new Java.Lang.IllegalArgumentException("Activity#onCreateDialog did not create a dialog for id " + id);
            dialog.Show();
        }

        protected virtual Dialog OnCreateDialog(int id)
        {
            return null;
        }

        // The lifecycle calls the Device makes.
        internal void PerformCreate() { OnCreate(null); }
        internal void PerformStart() { OnStart(); }
        internal void PerformResume() { OnResume(); }
        internal void PerformPause() { OnPause(); }
        internal void PerformStop() { OnStop(); }
        internal void PerformDestroy() { OnDestroy(); }
        internal void PerformNewIntent(Intent intent) { OnNewIntent(intent); }

        /// <summary>The title and subtitle shown above the screen (the action bar's).</summary>
        internal virtual string[] BarTitles()
        {
            return new[] { Title, null };
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal Activity owner;
        internal string title;
        internal string message;
        internal readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        internal readonly List<int> buttonWhich = new List<int>();

        public Dialog(Context context)
        {
            owner = context as Activity;
        }

        public bool IsShowing { get; private set; }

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
            int i = buttonWhich.IndexOf(which);
            if (i >= 0)
            {
                buttonWhich.RemoveAt(i);
                buttons.RemoveAt(i);
            }
            buttonWhich.Add(which);
            buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
        }

        /// <summary>Presses the button (-1 positive, -2 negative, -3 neutral): its handler runs with the dialog as sender, then the dialog closes.</summary>
        internal bool Press(int which)
        {
            int i = buttonWhich.IndexOf(which);
            if (i < 0) return false;
            EventHandler<DialogClickEventArgs> handler = buttons[i].Value;
            if (handler != null) handler(this, new DialogClickEventArgs(which));
            if (IsShowing) Dismiss();
            return true;
        }
    }
}
