using System;
using Android.Widget;

namespace Quadevel
{
	/// <summary>
	/// Helpers for showing texts on screen.
	/// </summary>
	public static class PR_Extensions
	{
		/// <summary>
		/// Shows text in the view. bProcess runs it through MMText first; pass false for texts
		/// already processed (PR_News.ProcessTexts / ProcessTextsMin).
		/// </summary>
		public static void ApplyMMText (this TextView textView, string text, bool bProcess)
		{
			if (bProcess)
				text = Lordatec.MMText.MMText.processText (text, 1, true, false);
			textView.Text = text;
		}

		/// <summary>
		/// How long ago the date was: "just now", "5 minutes ago", "3 hours ago", "2 days ago",
		/// "4 months ago", "1 year ago"; bShort gives "5m ago", "3h ago", "2d ago", "4mo ago",
		/// "1y ago" for list rows. A Utc date is measured against UtcNow, any other against Now;
		/// a date in the future counts as just now.
		/// </summary>
		public static string GetHumandate (this DateTime date, bool bShort = false)
		{
			DateTime now = (date.Kind == DateTimeKind.Utc) ? DateTime.UtcNow : DateTime.Now;
			TimeSpan span = now - date;

			if (span.TotalMinutes < 1)
				return "just now";
			if (span.TotalHours < 1)
				return HumanCount ((int)span.TotalMinutes, "minute", "m", bShort);
			if (span.TotalDays < 1)
				return HumanCount ((int)span.TotalHours, "hour", "h", bShort);
			if (span.TotalDays < 30)
				return HumanCount ((int)span.TotalDays, "day", "d", bShort);
			if (span.TotalDays < 365)
				return HumanCount ((int)(span.TotalDays / 30), "month", "mo", bShort);
			return HumanCount ((int)(span.TotalDays / 365), "year", "y", bShort);
		}

		static string HumanCount (int count, string unit, string shortUnit, bool bShort)
		{
			if (bShort)
				return count + shortUnit + " ago";
			return count + " " + unit + (count == 1 ? "" : "s") + " ago";
		}
	}
}
