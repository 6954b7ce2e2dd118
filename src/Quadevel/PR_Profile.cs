/*
 * Defines the app's persisted user state as static auto-properties of a Settings<PR_Profile>
 * subclass, each marked with SettingAttribute. Assigning a property only changes the static value;
 * the matching SaveX method passes a property-selecting lambda to SaveSetting to store that one
 * value. Reset and Logout assign defaults and then call the save methods for the properties they
 * touch. PR_User reads User, AccessToken and Friends, and Localisation reads FontType.
 */
using System.Linq.Expressions;
using Advexp;


namespace Quadevel
{
	/// <summary>
	/// Declared without an access modifier, so the class is internal to its assembly.
	/// </summary>
	class PR_Profile : Settings<PR_Profile>
	{
		[SettingAttribute]
		public static string GenericUserId
		{ get; set; }

		[SettingAttribute]
		public static string FontType
		{ get; set; }

		[SettingAttribute]
		public static bool AgreementAccepted
		{ get; set; }

		[SettingAttribute]
		public static bool TutorialShown
		{ get; set; }

		[SettingAttribute]
		public static bool EnableLocalReminder
		{ get; set; }

		[SettingAttribute]
		public static bool AlarmSet
		{ get; set; }

		/// <summary>
		/// Stored as a string; Reset fills it with DateTime.UtcNow.ToString(), whose format follows
		/// the current culture.
		/// </summary>
		[SettingAttribute]
		public static string LastOnlineAt
		{ get; set; }

		[SettingAttribute]
		public static string ServerTime
		{ get; set; }

		[SettingAttribute]
		public static bool LoggedIn
		{ get; set; }

		[SettingAttribute]
		public static bool RatingsGiven
		{ get; set; }

		[SettingAttribute]
		public static string AppConfiguration
		{ get; set; }

		[SettingAttribute]
		public static string AccessToken
		{ get; set; }

		[SettingAttribute]
		public static bool NeedSync
		{ get; set; }

		[SettingAttribute]
		public static string CurOoredooNum
		{ get; set; }

		[SettingAttribute]
		public static string CurTelenorNum
		{ get; set; }

		[SettingAttribute]
		public static string CurMPTNum
		{ get; set; }

		/// <summary>
		/// Reset sets this to 100, and nothing here limits its range.
		/// </summary>
		[SettingAttribute]
		public static int Volume
		{ get; set; }

		[SettingAttribute]
		public static string CachedPromotions
		{ get; set; }

		[SettingAttribute]
		public static string Language
		{ get; set; }

		[SettingAttribute]
		public static string Configuration
		{ get; set; }

		[SettingAttribute]
		public static string Clan
		{ get; set; }

		[SettingAttribute]
		public static string CachedAds
		{ get; set; }

		[SettingAttribute]
		public static string Player
		{ get; set; }

		[SettingAttribute]
		public static string User
		{ get; set; }

		[SettingAttribute]
		public static string GamesPlayed
		{ get; set; }

		[SettingAttribute]
		public static string Friends
		{ get; set; }

		[SettingAttribute]
		public static string FriendRequests
		{ get; set; }

		[SettingAttribute]
		public static string BlocksList
		{ get; set; }

		[SettingAttribute]
		public static string UnlockCodes
		{ get; set; }


		/// <summary>
		/// Nineteen properties have a save method here. CachedPromotions, Language, Configuration,
		/// Clan, CachedAds, GamesPlayed, Friends, FriendRequests, BlocksList and UnlockCodes have
		/// no single-property save method in this class.
		/// </summary>
		public static void SaveGenericUserId() { SaveSetting(sim => GenericUserId); }
		public static void SaveFontType() { SaveSetting(sim => FontType); }
		public static void SaveTutorialShown() { SaveSetting(sim => TutorialShown); }
		public static void SaveEnableLocalReminder() { SaveSetting(sim => EnableLocalReminder); }
		public static void SaveAlarmSet() { SaveSetting(sim => AlarmSet); }
		public static void SaveAgreementAccepted() { SaveSetting(sim => AgreementAccepted); }
		public static void SaveUser() { SaveSetting(sim => User); }
		public static void SavePlayer() { SaveSetting(sim => Player); }
		public static void SaveServerTime() { SaveSetting(sim => ServerTime); }
		public static void SaveLoggedIn() { SaveSetting(sim => LoggedIn); }
		public static void SaveAccessToken() { SaveSetting(sim => AccessToken); }
		public static void SaveRatingsGiven() { SaveSetting(sim => RatingsGiven); }
		public static void SaveAppConfiguration() { SaveSetting(sim => AppConfiguration); }
		public static void SaveNeedSync() { SaveSetting(sim => NeedSync); }
		public static void SaveCurOoredooNum() { SaveSetting(sim => CurOoredooNum); }
		public static void SaveCurTelenorNum() { SaveSetting(sim => CurTelenorNum); }
		public static void SaveCurMPTNum() { SaveSetting(sim => CurMPTNum); }
		public static void SaveVolume() { SaveSetting(sim => Volume); }
		public static void SaveLastOnlineAt() { SaveSetting(sim => LastOnlineAt); }

		/// <summary>
		/// Resets every property that has a save method and saves each one. EnableLocalReminder
		/// defaults to true, Volume to 100 and LastOnlineAt to the current UTC time. FontType
		/// becomes empty, which GetLocalisedText treats as Zawgyi for non-English text. The ten
		/// properties without a save method keep their values.
		/// </summary>
		public static void Reset()
		{
			GenericUserId = "";
			FontType = "";
			User = "";
			Player = "";
			ServerTime = "";
			AgreementAccepted = false;
			TutorialShown = false;
			EnableLocalReminder = true;
			LoggedIn = false;
			AccessToken = "";
			AppConfiguration = "";
			NeedSync = false;
			RatingsGiven = false;
			AlarmSet = false;
			CurOoredooNum = "";
			CurTelenorNum = "";
			CurMPTNum = "";
			Volume = 100;
			LastOnlineAt = System.DateTime.UtcNow.ToString();

			SaveGenericUserId();
			SaveFontType();
			SaveUser();
			SavePlayer();
			SaveServerTime();
			SaveAgreementAccepted();
			SaveTutorialShown();
			SaveEnableLocalReminder();
			SaveLoggedIn();
			SaveAccessToken();
			SaveRatingsGiven();
			SaveAlarmSet();
			SaveAppConfiguration();
			SaveNeedSync();
			SaveCurOoredooNum();
			SaveCurTelenorNum();
			SaveCurMPTNum();
			SaveVolume();
			SaveLastOnlineAt();
		}

		/// <summary>
		/// Clears User, Player and AccessToken, and sets LoggedIn, RatingsGiven and TutorialShown
		/// to false and EnableLocalReminder to true, saving each. GenericUserId, FontType, Volume,
		/// AgreementAccepted and the rest stay as they were.
		/// </summary>
		public static void Logout()
		{
			User = "";
			Player = "";
			LoggedIn = false;
			AccessToken = "";
			RatingsGiven = false;
			TutorialShown = false;
			EnableLocalReminder = true;
			SaveUser();
			SavePlayer();
			SaveRatingsGiven();
			SaveLoggedIn();
			SaveAccessToken();
			SaveTutorialShown();
			SaveEnableLocalReminder();
		}

	}
}
