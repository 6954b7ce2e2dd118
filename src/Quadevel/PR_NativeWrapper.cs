/*
 * Static helpers that report app and device details and permission state on Android.
 * GetCurAppVersion and GetCurAppBundleCode read the running package's info and fall back to fixed
 * values when the lookup throws, and GetDeviceID reads the Android ID from secure settings. The
 * other getters return empty strings, the permission queries and requests return 1, IsAppInstalled
 * and ShouldShowRequestPermissionRationale return true, and the void methods do nothing, so
 * callers get fixed answers from all of these.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Android.App;
using Android.OS;
using Android.Telephony;
using Android.Content;

namespace Quadevel {
	public class PR_NativeWrapper
	{
		public static String gcmProjectID = "";
		public static String appTitle = "";

		public static bool IsAppInstalled(string bundleID) {
			return true;
		}

		public static void LaunchApplication(string bundleID) {
		}

		/// <summary>
		/// Returns the package's versionName; any exception, such as the package not being found,
		/// gives "1.0".
		/// </summary>
		public static string GetCurAppVersion(Context context) {
			try
			{
				return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
			}
			catch (Exception)
			{
				return "1.0";
			}
		}

		/// <summary>
		/// versionCode is an int that is widened to double on return; any exception gives 1.
		/// </summary>
		public static double GetCurAppBundleCode(Context context) {
			try
			{
				return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		public static string GetLaunchedURL() {
			string strURL = "";

			return strURL;
		}

		public static string GetPhoneNum() {
			string phoneNum = "";

			return phoneNum;
		}
			
		/// <summary>
		/// The activity is needed only for its ContentResolver, which Settings.Secure reads the
		/// Android ID through.
		/// </summary>
		public static string GetDeviceID(Activity activity) {
			string android_id = Android.Provider.Settings.Secure.GetString(activity.ContentResolver, Android.Provider.Settings.Secure.AndroidId);

			return android_id;
		}

		public static string GetIMEI() { 
			string imei = "";

			return imei;
		}

		public static string GetSimSerial() {
			string simserial = "";

			return simserial;
		}

		public static string GetNetworkCountryISO() {
			string countryISO = "";

			return countryISO;
		}

		public static string GetSimCountryISO() { 
			string countryISO = "";

			return countryISO;
		}

		public static string GetSoftwareVersion() {
			string deviceSoftwareVer = "";

			return deviceSoftwareVer;
		}

		public static string GetPhoneType() {
			string phoneType = "";

			return phoneType;
		}

		public static string PhoneNum {
			get {
				string phoneNum = "";

				return phoneNum;
			}
		}

		public static string IMEI {
			get {
				string imei = "";

				return imei;
			}
		}

		public static string SimSerial {
			get {
				string simserial = "";

				return simserial;
			}
		}

		public static string BundleID {
			get {
				string bundleID = "";

				return bundleID;
			}
		}

		public static string NetworkCountryISO {
			get {
				string countryISO = "";

				return countryISO;
			}
		}

		public static string SimCountryISO {
			get {
				string countryISO = "";

				return countryISO;
			}
		}

		public static string SoftwareVersion {
			get {
				string deviceSoftwareVer = "";

				return deviceSoftwareVer;
			}
		}

		public static string PhoneType {
			get {
				string phoneType = "";

				return phoneType;
			}
		}

		/***************************************************
	    * PERMISSION HANDLING
	    ****************************************************/

		public static int GetPermissionStatus(string permission) {
			// The permission argument is not read; every call gets 1.
			int result = 1;

			return result;
		}

		public static int CheckSelfPermission {
			get {
				int ret = 1;

				return ret;
			}
		}

		/// <summary>
		/// The list is meant to be joined with commas, but i is never incremented, so every element
		/// takes the first branch and the names run together; the result is not used.
		/// </summary>
		public static int RequestPermissions(string[] permissions) {
			StringBuilder sb = new StringBuilder();
			int i = 0;
			foreach (string per in permissions) {
				if (i == 0) {
					sb.Append(per);
				}
				else
					sb.Append("," + per);
			}

			// Returns 1 whatever the array holds; an empty array skips the loop, while a null
			// array throws at the foreach.
			int ret = 1;

			return ret;
		}

		public static int RequestPermission(string permission) {
			int ret = 1;

			return ret;
		}

		public static bool ShouldShowRequestPermissionRationale(string permission) {
			return true;
		}

		public static void GotoAppSettings() {
		}

		public static void CallPhone(string phNo)
		{
		}
	}
}
