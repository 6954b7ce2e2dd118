// Stand-in for the Android host: Android.Widget (text, edit, image and button views, the plain
// layouts, toasts). ImageView.ImageSource is this stand-in's own: the drawable's name or the
// loaded URL, which the Device prints in place of the picture.
using System;
using Android.Content;
using Android.Host;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return text; }
            set
            {
                string before = text;
                text = value ?? "";
                if (before != text && TextChanged != null)
                    TextChanged(this, new Android.Text.TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        internal string Hint { get; set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetText(string text)
        {
            Text = text;
        }

        public int CurrentTextColor { get; private set; } = unchecked((int)0xFF000000);

        public void SetTextColor(Android.Graphics.Color color)
        {
            CurrentTextColor = color.ToArgb();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// attrs is ignored in this stub, while Android applies the layout attributes it holds.
        /// </summary>
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context)
        {
        }

        /// <summary>Stand-in only: the drawable's name or the loaded URL.</summary>
        public string ImageSource { get; set; }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageResource(int resId)
        {
            string kind;
            string name = AppResources.Name(resId, out kind);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resId.ToString("x"));
            ImageSource = name;
            Drawable = null;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Android, which tints the image with the colour.
        /// </summary>
        public void SetColorFilter(Android.Graphics.Color color)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
            }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly Context context;
        readonly string text;

        Toast(Context context, string text)
        {
            this.context = context;
            this.text = text;
        }

        /// <summary>
        /// The duration is ignored in this stub. Show only adds a report line to the device's
        /// printed screen, where Android shows a popup for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text);
        }

        public void Show()
        {
            Device.Report(context, "toast \"" + text + "\"");
        }
    }
}
