using System.Text;

namespace Quadevel
{
	/// <summary>
	/// Turns a text (a URL) into a number, used to name cache files. The same text always gives
	/// the same number, in every run: 64-bit FNV-1a over the text's UTF-8 bytes.
	/// </summary>
	public class UrlShortener
	{
		public static ulong Decode (string text)
		{
			ulong hash = 14695981039346656037UL;
			foreach (byte b in Encoding.UTF8.GetBytes (text ?? "")) {
				hash ^= b;
				hash *= 1099511628211UL;
			}
			return hash;
		}
	}
}
