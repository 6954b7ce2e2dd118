// Stand-in for the AndroidHUD library (progress overlay): keeps the shown status, which the
// Device prints while the HUD is up; a timeout dismisses it.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace AndroidHUD
{
	public enum MaskType
	{
		None = 1,
		Clear,
		Black
	}

	public class AndHUD
	{
		public static AndHUD Shared { get; } = new AndHUD();

		int shown;

		/// <summary>Stand-in only: the status text while the HUD is up ("" without one), null while hidden.</summary>
		public string CurrentStatus { get; private set; }

		public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null)
		{
			CurrentStatus = status ?? "";
			int thisShow = Interlocked.Increment(ref shown);
			if (timeout.HasValue)
			{
				Task.Delay(timeout.Value).ContinueWith(_ => {
					if (shown == thisShow)
						CurrentStatus = null;
				});
			}
		}

		public void Dismiss(Context context = null)
		{
			CurrentStatus = null;
		}
	}
}
