/*
 * Span that applies a given Typeface to the paint both when text is measured and when it is drawn.
 */
using Android.Text;
using Android.Text.Style;
using Android.Graphics;

namespace Quadevel
{
	public class CustomTypefaceSpan : TypefaceSpan
	{
		private Typeface newType;

		public CustomTypefaceSpan(string family, Typeface type) : base(family)
		{
			newType = type;
		}

		public override void UpdateDrawState(TextPaint ds)
		{
			ApplyCustomTypeFace(ds, newType);
		}

		/// <summary>
		/// Measuring with the same typeface keeps line widths consistent with the glyphs that are
		/// drawn.
		/// </summary>
		public override void UpdateMeasureState(TextPaint paint)
		{
			ApplyCustomTypeFace(paint, newType);
		}

		private static void ApplyCustomTypeFace(Paint paint, Typeface tf)
		{
			paint.SetTypeface(tf);
		}
	}
}
