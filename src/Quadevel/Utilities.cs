/*
 * Gathers Android helpers behind one class: Rijndael file encryption and decryption, image sizing
 * and dp/pixel conversion, resource text switched to Zawgyi when the profile asks for it, device
 * and SIM queries, and intents for calls, SMS, email and downloads. Most helpers are static and
 * keep no state. The telephony getters and the device-ID and bundle-code wrappers read two static
 * fields that only InitialiseTelephonyService fills, so it has to run first. Likewise the two
 * typeface fields stay null until InitialiseTypeFace runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Android.App;
using Android.Graphics;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Content.PM;
using Android.Content;
using Android.Util;
using Java.Lang;
using Android.Telephony;
using Android.Net;
using System.Reflection;

namespace Quadevel
{
	public static class ObjectTypeHelper 
	{
		public static T Cast<T>(this Java.Lang.Object obj) where T : class
		{
			// Reads a public property named Instance on the runtime type by reflection; null comes
			// back when no such property exists or its value is not a T.
			var propertyInfo = obj.GetType().GetProperty ("Instance");
			return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T ;
		}
	}


	public class Utilities
	{
		#region Singleton Pattern

		private static Utilities s_Instance = null;

		public static Utilities instance
		{
			get {
				if (s_Instance == null)
				{
					s_Instance = new Utilities();
				}
				return s_Instance;
			}
		}

		#endregion

		#region variables
		/// <summary>
		/// Both stay null until InitialiseTelephonyService runs, and each telephony getter below
		/// throws NullReferenceException before then.
		/// </summary>
		static TelephonyManager telephonyManager;
		static Activity curActivity;
		#endregion

		#region Encryption Functions

		void EncryptFile(string inputFile, string outputFile, string encryptionKey)
		{
			try
			{
				UnicodeEncoding UE = new UnicodeEncoding();

				// UnicodeEncoding gives two bytes per character, and these bytes serve as both key
				// and IV; the IV must match Rijndael's default 16-byte block, so only an
				// 8-character key string works (8 × 2 = 16), and other lengths throw.
				byte[] key = UE.GetBytes(encryptionKey);

				string cryptFile = outputFile;
				FileStream fsCrypt = new FileStream(cryptFile, FileMode.Create);

				RijndaelManaged RMCrypto = new RijndaelManaged();

				CryptoStream cs = new CryptoStream(fsCrypt,
					RMCrypto.CreateEncryptor(key, key),
					CryptoStreamMode.Write);

				FileStream fsIn = new FileStream(inputFile, FileMode.Open);

				int data;
				while ((data = fsIn.ReadByte()) != -1)
					cs.WriteByte((byte)data);


				fsIn.Close();
				// Closing cs writes the final padded block into fsCrypt, so it has to come before
				// fsCrypt is closed.
				cs.Close();
				fsCrypt.Close();
			}
			catch
			{
				// Any exception, such as a wrong key length or a missing input file, lands here
				// and is only written to the console before the method returns.
				System.Console.WriteLine("Error! Encryption failed!");
			}
		}


		/// <summary>
		/// Uses the same key-as-IV derivation as EncryptFile, so the same 8-character string is
		/// needed; with no catch, a wrong key usually surfaces as a CryptographicException when the
		/// final padding is checked.
		/// </summary>
		void DecryptFile(string inputFile, string outputFile, string encryptedKey)
		{

			UnicodeEncoding UE = new UnicodeEncoding();
			byte[] key = UE.GetBytes(encryptedKey);

			FileStream fsCrypt = new FileStream(inputFile, FileMode.Open);

			RijndaelManaged RMCrypto = new RijndaelManaged();

			CryptoStream cs = new CryptoStream(fsCrypt,
				RMCrypto.CreateDecryptor(key, key),
				CryptoStreamMode.Read);

			FileStream fsOut = new FileStream(outputFile, FileMode.Create);

			int data;
			while ((data = cs.ReadByte()) != -1)
				fsOut.WriteByte((byte)data);

			fsOut.Close();
			cs.Close();
			fsCrypt.Close();
		}

		#endregion

		#region Common Utilites Functions

		public static string GetPlatform()
		{
			return "android";
		}

		public static void InitialiseTelephonyService(Activity activity)
		{
			curActivity = activity;
			telephonyManager = (TelephonyManager)activity.GetSystemService(Context.TelephonyService);
		}

		#region Resize Image Functions
		public static void ResizeImageToFit(ImageView imageView, View view)
		{
			var imageDrawable = imageView.Drawable;
			if (imageDrawable != null)
			{
				// The cast throws if the drawable is not a BitmapDrawable; the view then fills its
				// parent's width, with its height set to the bitmap's raw pixel height and
				// 10-pixel margins, neither scaled by density.
				var bitmap = ((BitmapDrawable)imageDrawable).Bitmap;

				// Get current dimensions AND the desired bounding box
				var width = bitmap.Width;

				var height = bitmap.Height;

				var layoutParams = new FrameLayout.LayoutParams(
					FrameLayout.LayoutParams.MatchParent,
					height,
					GravityFlags.NoGravity
				);
				layoutParams.SetMargins(10, 10, 10, 10);
				imageView.LayoutParameters = layoutParams;
			}
		}


		public static BitmapDrawable GetBitmapFromImageView(ImageView imageView)
		{
			var imageDrawable = imageView.Drawable;
			if (imageDrawable != null)
			{
				return ((BitmapDrawable)imageDrawable);
			}
			return null;
		}

		/// <summary>
		/// Math.Round uses banker's rounding here: at density 1.5, 5 dp gives 7.5 and rounds to 8,
		/// while 3 dp gives 4.5 and rounds to 4.
		/// </summary>
		static int dpToPx(View view, int dp)
		{
			// 1) Get the display density
			float displayDensity = view.Context.Resources.DisplayMetrics.Density;

			// 2) Multiply the dp with display density and round it to the nearest   
			int px = (int)System.Math.Round(dp * displayDensity);

			// 3) Return the pixel value
			return px;
		}

		/// <summary>
		/// The division is done in floats; at density 2.0, 45 px gives 22.5, which rounds to the
		/// even 22.
		/// </summary>
		static int PxToDp(View view, int pixel)
		{
			// 1) Get the display density
			float displayDensity = view.Context.Resources.DisplayMetrics.Density;

			// 2) Divide the pixels by display density and round it to the nearest    
			int dp = (int)System.Math.Round(pixel / displayDensity);

			// 3) Return the dp value
			return dp;
		}

		#endregion

		#region Push Notification
		public static string SendNotification(string deviceId, string message)
		{
			string jsonResponse = "";
			return jsonResponse;
		}

		#endregion
		public static string GetDeviceUDID()
		{
			return Android.OS.Build.Serial;
		}

		public static Android.Graphics.Typeface typeFace;
		public static Android.Graphics.Typeface typeFaceMM;
		public static void InitialiseTypeFace()
		{
			{
				typeFaceMM = Android.Graphics.Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "font/mymm.ttf");
				typeFace = Android.Graphics.Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "font/mymm.ttf");
			}
		}

		public static string GetTextForNative(Activity activity, int resource)
		{
			string textString = activity.GetString(resource);
			// The comparison is exact and case-sensitive, so any other FontType, null included,
			// gets the text converted to Zawgyi.
			if (PR_Profile.FontType != "Unicode")
			{
				textString = PR_CodeConverter.ConvertUnicodeToZawgyi(textString);
			}
			return textString;
		}

		public static Java.Lang.String GetTextForNativeJava(Activity activity, int resource)
		{
			string text = activity.GetString(resource);
			if (PR_Profile.FontType != "Unicode")
			{
				text = PR_CodeConverter.ConvertUnicodeToZawgyi(text);
			}
			return new Java.Lang.String(text);
		}

		/// <summary>
		/// Keeps the first count characters and appends "...", so "hello world" with 5 gives
		/// "hello..."; shorter text comes back unchanged, and a negative count makes Remove throw.
		/// </summary>
		public static string ShortenText(string strText, int count)
		{
			string text = strText;
			if (strText.Length > count)
			{
				text = strText.Remove(count, strText.Length - count);
				text += "...";
			}

			return text;
		}

		public static bool IsTabletDevice(Context context)
		{
			try
			{
				DisplayMetrics metrics = context.Resources.DisplayMetrics;
				// Dividing pixels by physical dots per inch gives inches: 1080 × 1920 at 440 dpi
				// is about 2.45 × 4.36, a diagonal near 5.0, under the inclusive 6-inch threshold.
				float widthInch = metrics.WidthPixels / metrics.Xdpi;
				float heightInch = metrics.HeightPixels / metrics.Ydpi;
				double diagonalInches = System.Math.Sqrt(System.Math.Pow(widthInch, 2) + System.Math.Pow(heightInch, 2));
				if (diagonalInches >= 6.0)
				{
					return true;
				}
			}
			catch (System.Exception )
			{

			}
			return false;
		}

		public static string GetDeviceID()
		{
			return PR_NativeWrapper.GetDeviceID(curActivity);
		}

		public static string GetSimSerial()
		{
			return telephonyManager.SimSerialNumber;
		}

		public static string GetNetworkCountryISO()
		{
			return telephonyManager.NetworkCountryIso;
		}

		public static string GetSimCountryISO()
		{
			return telephonyManager.SimCountryIso;
		}

		public static string GetSoftwareVersion()
		{
			return telephonyManager.DeviceSoftwareVersion;
		}

		public static string NetworkOperatorName()
		{
			var networkOperator = telephonyManager.NetworkOperatorName;
			return networkOperator;
		}

		public static string PhoneNumberLine1()
		{
			var phoneNumber = telephonyManager.Line1Number;
			return phoneNumber;
		}

		public static string VoiceMailNumber()
		{
			var voiceMailNumber = telephonyManager.VoiceMailNumber;
			return voiceMailNumber;
		}


		public static bool IsRoaming()
		{
			return telephonyManager.IsNetworkRoaming;
		}

		public static double GetCurAppBundleCode()
		{
			return PR_NativeWrapper.GetCurAppBundleCode(curActivity);
		}

		public static void CallPhone(Activity activity, string phNo)
		{
			// ACTION_CALL places the call at once instead of opening the dialer, which Android
			// allows only with the CALL_PHONE permission.
			var uri = Android.Net.Uri.Parse("tel:" + phNo);
			var intent = new Intent(Intent.ActionCall);
			intent.SetData(uri);
			activity.StartActivity(intent);
		}

		public static void SendSMS(Activity activity, string PhNo, string message)
		{
			var uri = Android.Net.Uri.Parse("sms:" + PhNo);

			var intent = new Intent(Intent.ActionView);
			intent.PutExtra("sms_body", message);
			intent.SetData(uri);
			activity.StartActivity(intent);
		}

		public static void SendSMSDirect(Activity activity, string PhNo, string message)
		{
			try
			{
				SmsManager sms = SmsManager.Default;
				// No sent or delivery intents are passed, so the toast only means the message went
				// to SmsManager; exceptions, such as a missing SEND_SMS permission, are shown as a
				// toast instead.
				sms.SendTextMessage(PhNo, null, message, null, null);
				Toast.MakeText(activity, "Message Sent", ToastLength.Short).Show();
			}
			catch (System.Exception ex)
			{
				Toast.MakeText(activity, ex.Message, ToastLength.Short).Show();
			}
		}

		public static void ComposeEmail(Activity activity, string emailAddress, string subject = "Greetings")
		{
			var uri = Android.Net.Uri.Parse("mailto:" + emailAddress);
			var intent = new Intent(Intent.ActionView);
			intent.PutExtra(Intent.ExtraSubject, subject);
			intent.SetData(uri);
			activity.StartActivity(intent);
		}

		#region URI

		public bool IsAppInstalled(string uri)
		{
			return false;
		}

		public static double GetCurAppVersion(string uri)
		{
			double dIosVersion = 1;
			return dIosVersion;
		}

		public void LaunchApplication(string bundleName, Activity context)
		{
		}

		public static void DownloadApplication(string url, Activity context)
		{

			// A null or empty URL is logged and the activity is asked for dialog id 1, which its
			// OnCreateDialog has to build; nothing is launched.
			if (string.IsNullOrEmpty(url))
			{
				System.Console.WriteLine("Empty string is not accepted");
				context.ShowDialog(1);
				return;
			}

			Intent intent = new Intent(Intent.ActionView);
			intent.SetData(Android.Net.Uri.Parse(url));
			// SetFlags replaces every flag on the intent, so it must come before the two AddFlags
			// calls or it would erase them.
			intent.SetFlags(ActivityFlags.GrantReadUriPermission);
			intent.AddFlags(ActivityFlags.NewTask);
			intent.AddFlags(ActivityFlags.ClearWhenTaskReset);
			context.StartActivity(intent);
		}

		#endregion

		#endregion
	}
}
