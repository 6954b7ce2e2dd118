/*
 * Holds persisted account and display settings as static properties. User parses the stored
 * UserProfileStr JSON and builds a PR_User from its "user" object on every read.
 */
using Newtonsoft.Json.Linq;
using Advexp;


namespace Quadevel
{
	public class SyncVariableType
	{
		public static string IntArray = "IntArray";
		public static string BoolArray = "BoolArray";
	}

	public class BaseProfile : Settings<BaseProfile> {

		[Setting]               
		public static string UserProfileStr { get; set; }

		[Setting]               
		public static string AccessToken { get; set; }

		[Setting]               
		public static string Username { get; set; }

		[Setting]               
		public static string Password { get; set; }

		[Setting]               
		public static string FontType { get; set; }

		public static PR_User User
		{
			get {
				// JObject.Parse runs on each access, so UserProfileStr must hold valid JSON before
				// User is read.
				JObject jsonObject = JObject.Parse(UserProfileStr);
				JObject userData = jsonObject.ParseHashtable("user");

				return new PR_User(userData);
			}
		}

	}
}
