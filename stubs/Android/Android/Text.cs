// Stand-in for the Android host: Android.Text and its sub-namespaces (text change events,
// spans, paints).
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class TextPaint : Android.Graphics.Paint
    {
    }
}

namespace Android.Text.Style
{
    public class TypefaceSpan : Java.Lang.Object
    {
        public TypefaceSpan(string family)
        {
            Family = family;
        }

        public string Family { get; private set; }

        /// <summary>
        /// Leaves the paint unchanged here; Android's TypefaceSpan sets the paint's typeface to the
        /// span's family.
        /// </summary>
        public virtual void UpdateDrawState(Android.Text.TextPaint ds)
        {
        }

        public virtual void UpdateMeasureState(Android.Text.TextPaint paint)
        {
        }
    }
}

namespace Android.Text.Util
{
    public static class Linkify
    {
    }
}

namespace Android.Text.Method
{
    public class LinkMovementMethod : Java.Lang.Object
    {
    }
}

namespace Android.Text.Format
{
    public class DateUtils : Java.Lang.Object
    {
    }
}
