using System.Collections.Generic;

namespace Quadevel
{
	/// <summary>
	/// State shared between the screens.
	/// </summary>
	public static class GlobalVariables
	{
		static PR_User user;

		/// <summary>
		/// The signed-in user. Never null: until one is assigned it is PR_User.User, read from the
		/// stored profile the first time it is asked for (after the settings have loaded).
		/// </summary>
		public static PR_User User {
			get {
				if (user == null)
					user = PR_User.User;
				return user;
			}
			set { user = value; }
		}

		/// <summary>
		/// The news item handed to the next screen (details, comments, share).
		/// </summary>
		public static PR_News news;

		public static string searchQuery;

		/// <summary>
		/// Seconds before a loading indicator gives up.
		/// </summary>
		public static int timedOut = 30;

		public static bool facebookInitialised = false;

		public static List<PR_MobileAdvertisement> mobileAdvertisements = new List<PR_MobileAdvertisement> ();

		static int nextAdsIndex = 0;

		/// <summary>
		/// The advertisements in turn, starting again after the last; null when there are none.
		/// </summary>
		public static PR_MobileAdvertisement GetNextAds ()
		{
			if (mobileAdvertisements.Count == 0)
				return null;

			if (nextAdsIndex >= mobileAdvertisements.Count)
				nextAdsIndex = 0;
			return mobileAdvertisements [nextAdsIndex++];
		}
	}
}
