// Stand-in for the Lordatec MMText library (Myanmar glyph shaping for display, a renderer's
// work): returns its input unchanged.
namespace Lordatec.MMText
{
	public static class MMText
	{
		public static string processText(string text, int fontType, bool isZawgyi, bool isHtml)
		{
			return text;
		}
	}
}
