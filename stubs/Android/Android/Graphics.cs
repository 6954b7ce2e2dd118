// Stand-in for the Android host: Android.Graphics and Android.Graphics.Drawables (values only,
// nothing is drawn).
using System;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public int ToArgb()
        {
            return argb;
        }

        public static Color Red { get { return new Color(unchecked((int)0xFFFF0000)); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
        public static Color DarkSlateGray { get { return new Color(unchecked((int)0xFF2F4F4F)); } }
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            // Only checks that the asset opens; the font is never read, so a file that is not a
            // font still gives a Typeface, whereas Android fails.
            mgr.Open(path).Dispose();
            return new Typeface();
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Typeface Typeface { get; private set; }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public Bitmap Bitmap { get; internal set; }
    }
}
