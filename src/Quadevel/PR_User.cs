/*
 * Represents a user built from server JSON, with static accessors over the stored profile and
 * request helpers for the user endpoints. Static methods such as Authenticate create a fresh
 * PR_User and call its Internal method. That method builds a Hashtable request with AddAppDetails,
 * usually stores the caller's callback in callbackMiddleware, and sends it through PR_Resource.Get
 * or Post with a private callback. On a 200 result those callbacks update PR_Profile and
 * GlobalVariables.User, then hand the response to the stored callback. HasLiked and similar checks
 * read lookup tables that SetData builds.
 */
using System;

using RestSharp;
using Newtonsoft.Json.Linq;
using System.Collections;

namespace Quadevel
{
	public class PR_User: PR_Resource
	{
		/// <summary>
		/// Invoked by callbackUserInfo, callbackAuthenticate and callbackRegister after their own
		/// handling. The static wrappers create a new instance per request, so their callbacks do
		/// not overwrite one another.
		/// </summary>
		private Func<IRestResponse, int> callbackMiddleware;

		public string username = "";
		public string name = "";
		public string email = "";
		public string gender = "";
		public string fb_id = "";
		public string country_code = "";
		public string platform = "";
		public JObject fb_profile = new JObject();
		public JObject user_role = new JObject ();
		public JArray liked_news_ids = new JArray ();
		public JArray saved_news_ids = new JArray ();
		public JArray news_type_ids = new JArray ();
		public JArray category_news_ids = new JArray ();
		/// <summary>
		/// SetData fills these tables, mapping each ID from the matching array to true, so the Has
		/// checks run as key lookups.
		/// </summary>
		public Hashtable likesTable = new Hashtable();
		public Hashtable savesTable = new Hashtable();
		public Hashtable newsTypeTable = new Hashtable();
		public Hashtable newsCategoryTable = new Hashtable();
	
		public PR_User ()
		{
		}

		public PR_User (JObject data)
		{
			SetData (data);
		}

		//Static Function
		public static bool LoggedIn
		{
			get {
				// Requires both the stored user JSON and the access token to be non-empty. The
				// PR_Profile.LoggedIn setting is not consulted.
				return !string.IsNullOrEmpty(PR_Profile.User) && !string.IsNullOrEmpty(PR_Profile.AccessToken);
			}
		}

		public static PR_User User
		{
			get {
				// Parses PR_Profile.User on every read, so each access returns a new PR_User. With
				// nothing stored it returns an empty user rather than null.
				if(!string.IsNullOrEmpty(PR_Profile.User))
				{
					JObject json = PR_Profile.User.toJObject();
					PR_User user = new PR_User(json);
					return user;
				}
				else
					return new PR_User();
			}
		}

		public static string ProfilePicture
		{
			get{
				// Builds a Facebook Graph picture address from GlobalVariables.User's fb_id with
				// type large, not from the user returned by User.
				return string.Format("http://graph.facebook.com/{0}/picture?type={1}", GlobalVariables.User.fb_id, "large");
			}
		}
			
		/// <summary>
		/// Parses the stored Friends JSON array on each read. The foreach casts every element to
		/// JObject, so each element must be a JSON object.
		/// </summary>
		public static ArrayList Friends
		{
			get{
				if(!string.IsNullOrEmpty(PR_Profile.Friends))
				{
					JArray json = PR_Profile.Friends.toJArrayList();
					ArrayList friends = new ArrayList();

					foreach(JObject j in json)
					{
						PR_User user = new PR_User(j);
						friends.Add(user);
					}
					return friends;
				}
					
				return new ArrayList();
			}
		}

		/// <summary>
		/// Uses the same parse as Friends but keeps only each user's my_id.
		/// </summary>
		public static ArrayList FriendIDs
		{
			get{
				if(!string.IsNullOrEmpty(PR_Profile.Friends))
				{
					JArray json = PR_Profile.Friends.toJArrayList();
					ArrayList friendIds = new ArrayList();

					foreach(JObject j in json)
					{
						PR_User user = new PR_User(j);
						friendIds.Add(user.my_id);
					}
					return friendIds;
				}

				return new ArrayList();
			}
		}

		/// <summary>
		/// Rebuilds the whole friend list on every call, then compares my_id values. For example, a
		/// friend with my_id "42" matches any user whose my_id is "42".
		/// </summary>
		public static bool IsFriend(PR_User user)
		{
			ArrayList friends = Friends;

			foreach(PR_User u in friends)
			{
				if(u.my_id == user.my_id)
					return true;
			}

			return false;
		}

		public static bool IsFriend(string userID)
		{
			ArrayList friends = Friends;

			foreach(PR_User u in friends)
			{
				if(u.my_id == userID)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the global user's tables, not this instance's. Unlike HasSaved, there is no empty
		/// check, so a null news_id reaches Hashtable.Contains, which throws ArgumentNullException.
		/// </summary>
		public static bool HasLiked(string news_id)
		{
			return GlobalVariables.User.likesTable.Contains(news_id);
		}

		public static bool HasSaved(string news_id)
		{
			if (string.IsNullOrEmpty (news_id) == true)
				return false;
			
			return GlobalVariables.User.savesTable.Contains(news_id);
		}

		public static bool HasSubscribedToNewsType(string news_type_id)
		{
			return GlobalVariables.User.newsTypeTable.Contains (news_type_id);
		}

		public static bool HasSubscribedToCategory(string category_news_id)
		{
			return GlobalVariables.User.newsCategoryTable.Contains (category_news_id);
		}

		/// <summary>
		/// Calls the base first, then copies string fields and ID arrays. Each array element is
		/// converted to string, so elements must be plain values. The tables are only added to, so
		/// calling SetData twice on one instance keeps IDs from the first call.
		/// </summary>
		public override void SetData(JObject data)
		{
			base.SetData (data);

			username = data.ParseString ("username",false);
			name = data.ParseString ("name",false);
			email = data.ParseString ("email",false);
			gender = data.ParseString ("gender",false);
			fb_id = data.ParseString ("fb_id",false);
			country_code = data.ParseString ("country_code",false);
			platform = data.ParseString ("platform",false);
			liked_news_ids = data.ParseArray ("liked_news_ids");
			saved_news_ids = data.ParseArray ("saved_news_ids");
			news_type_ids = data.ParseArray ("news_type_ids");
			category_news_ids = data.ParseArray ("category_news_ids");

			foreach (string val in liked_news_ids) {
				likesTable [val] = true;
			}

			foreach (string val in saved_news_ids) {
				savesTable [val] = true;
			}

			foreach (string val in news_type_ids) {
				newsTypeTable [val] = true;
			}

			foreach (string val in category_news_ids) {
				newsCategoryTable [val] = true;
			}

			fb_profile = data.ParseHashtable ("fb_profile");
			user_role = data.ParseHashtable ("user_role");
		}
			
		//Static Function
		public static void GetUserInfo(Func<IRestResponse, int> callbackFunction = null)
		{
			PR_User user = new PR_User ();
			user.GetUserInfoInternal (callbackFunction);
		}

		public static void Authenticate(string email, string password, Func<IRestResponse, int> callbackFunction)
		{
			PR_User user = new PR_User ();
			user.AuthenticateInternal (email, password, callbackFunction);
		}

		public static void Register(string name, string username, string email, int age, string birthday, string gender, string fb_id, string fb_profile, string password, Func<IRestResponse, int> callbackFunction)
		{
			PR_User user = new PR_User ();
			user.RegisterInternal (name, username, email, age, birthday, gender, fb_id, fb_profile, password, callbackFunction);
		}

		public static void AuthenticateWithFacebook(string email, int age, string fb_id, string fb_profile, Func<IRestResponse, int> callbackFunction)
		{
			PR_User user = new PR_User ();
			user.AuthenticateWithFacebookInternal (email, age, fb_id, fb_profile, callbackFunction);
		}

		/// <summary>
		/// Without a callback, the static callbackLogout clears the stored user on success. A
		/// supplied callback replaces it, and that clearing does not happen.
		/// </summary>
		public static void Logout(Func<IRestResponse, int> callbackFunction = null)
		{
			PR_User user = new PR_User ();

			if (callbackFunction != null)
				user.LogoutInternal (callbackFunction);
			else
				user.LogoutInternal (callbackLogout);
		}
			
		public static void FindUser(string name, bool this_game_only, int page_index, int count_per_page, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_User user = new PR_User ();
			user.FindUserInternal (name, this_game_only, page_index, count_per_page, callbackFunction);
		}

		public static void SaveDeleteNewsPost(string news_id, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_User user = new PR_User ();
			user.SaveDeleteNewsPostInternal (news_id, callbackFunction);
		}

		//Member function
		public void LoadUserData(Func<IRestResponse, int> callbackFunction = null)
		{
			// Sends a GET to /user, but the response goes straight to the callback or
			// callBackDefault and does not pass through callbackUserInfo.
			Hashtable request = new Hashtable ();
			AddAppDetails (ref request);

			if(callbackFunction == null)
				PR_Resource.Get("/user", request, callBackDefault);
			else
				PR_Resource.Get("/user", request, callbackFunction);
		}

		public void FindUserInternal(string name, bool this_game_only, int page_index, int count_per_page, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable request = new Hashtable ();
			AddAppDetails (ref request);

			request.Add ("name", name);

			// The flag is sent as the string "true" or "false", while page_index and
			// count_per_page are added as ints.
			if (this_game_only == true)
				request.Add ("this_game_only", "true");
			else
				request.Add ("this_game_only", "false");
			
			request.Add ("page_index", page_index);
			request.Add ("count_per_page", count_per_page);

			if(callbackFunction == null)
				PR_Resource.Get("/user/find", request, callBackDefault);
			else
				PR_Resource.Get("/user/find", request, callbackFunction);
		}

		public void GetUserInfoInternal(Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request = new Hashtable ();
			AddAppDetails (ref request);
			// Storing the callback before sending lets callbackUserInfo forward the response when
			// it arrives.
			this.callbackMiddleware = callbackFunction;

			PR_Resource.Get("/user", request, callbackUserInfo);
		}

		public void SaveDeleteNewsPostInternal(string news_id, Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request = new Hashtable ();
			AddAppDetails (ref request);
			request.Add ("news_id", news_id);
			this.callbackMiddleware = callbackFunction;

			// The bookmark POST shares callbackUserInfo, so a 200 reply is stored as the user JSON
			// and replaces the saved profile.
			PR_Resource.Post("/user/bookmark", request, callbackUserInfo);
		}

		public void AuthenticateInternal(string email, string password, Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request  = new Hashtable();
			AddAppDetails (ref request);
			request.Add ("email", email);
			request.Add ("password", password);
			// bonus_credits is sent as an empty string here.
			request.Add ("bonus_credits", "");
			this.callbackMiddleware = callbackFunction;

			PR_Resource.Post("/user/authenticate", request, callbackAuthenticate);
		}

		public void AuthenticateWithFacebookInternal(string email, int age, string fb_id, string fb_profile, Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request  = new Hashtable();
			AddAppDetails (ref request);
			request.Add ("email", email);
			request.Add ("age", age);
			request.Add ("fb_id", fb_id);
			request.Add ("fb_profile", fb_profile);
			this.callbackMiddleware = callbackFunction;

			PR_Resource.Post("/user/social_authenticate", request, callbackAuthenticate);
		}

		public void RegisterInternal(string name, string username, string email, int age, string birthday, string gender, string fb_id, string fb_profile, string password, Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request  = new Hashtable();
			AddAppDetails (ref request);
			request.Add ("name", name);
			request.Add ("username", username);
			request.Add ("email", email);
			request.Add ("age", age);
			request.Add ("birthday", birthday);
			request.Add ("gender", gender);
			request.Add ("fb_id", fb_id);
			request.Add ("fb_profile", fb_profile);
			request.Add ("password", password);
			this.callbackMiddleware = callbackFunction;

			// Registration uses its own callback, but that callback stores the user and token the
			// same way callbackAuthenticate does.
			PR_Resource.Post("/user/register", request, callbackRegister);
		}

		public void LoginAsGuestInternal(Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request  = new Hashtable();
			AddAppDetails (ref request);
			this.callbackMiddleware = callbackFunction;

			PR_Resource.Post("//user/authenticate/guest", request, callbackAuthenticate);
		}

		public void LogoutInternal(Func<IRestResponse, int> callbackFunction)
		{
			Hashtable request  = new Hashtable();
			AddAppDetails (ref request);
			// The callback goes straight to Post, and callbackMiddleware is not set here.
			PR_Resource.Post("/user/logout", request, callbackFunction);
		}

		int callbackUserInfo(IRestResponse response)
		{
			// Two checks must pass: the HTTP status must be OK and the return code from LoadJData
			// must be 200. If either fails, the stored profile is left untouched.
			if (response.StatusCode == System.Net.HttpStatusCode.OK) {
				int returnCode = -1;
				JObject responseJson = LoadJData (response.Content, out returnCode);

				if(returnCode == 200)
				{
					PR_Profile.User = responseJson.toJson();
					PR_Profile.SaveUser();

					// Re-reads PR_Profile.User through the User property, so GlobalVariables.User
					// is rebuilt from the JSON just saved.
					GlobalVariables.User = PR_User.User;
				}
			}
			else
			{
				if(PR_Config.bReleaseVersion == false)
					Console.WriteLine ("Error" + response.StatusDescription + "code");
			}

			// The caller's callback runs on failures too, after any profile update. The method
			// itself returns 0 in every case.
			if (this.callbackMiddleware != null)
				this.callbackMiddleware.Invoke (response);
			return 0;
		}

		int callbackAuthenticate(IRestResponse response)
		{
			Console.WriteLine ("Callback Authenticate");

			if (response.StatusCode == System.Net.HttpStatusCode.OK) {
				int returnCode = -1;
				JObject json = LoadJData (response.Content, out returnCode);

				if(returnCode == 200)
				{
					// The global user comes from the response JSON, and the token is read from its
					// access_token field. Both are saved before the caller's callback runs.
					GlobalVariables.User = new PR_User(json);

					PR_Profile.User = json.toJson();
					string token = json.ParseString ("access_token",false);
					PR_Profile.AccessToken = token;

					PR_Profile.SaveUser();
					PR_Profile.SaveAccessToken();
				}
			}
			else
			{
				if(PR_Config.bReleaseVersion == false)
					Console.WriteLine ("Error" + response.StatusDescription + "code");
			}

			if (this.callbackMiddleware != null)
				this.callbackMiddleware.Invoke (response);
			return 0;
		}

		int callbackRegister(IRestResponse response)
		{
			if (response.StatusCode == System.Net.HttpStatusCode.OK) {
				int returnCode = -1;
				JObject json = LoadJData (response.Content, out returnCode);

				if(returnCode == 200)
				{
					GlobalVariables.User = new PR_User(json);

					PR_Profile.User = json.toJson();
					string token = json.ParseString ("access_token",false);
					PR_Profile.AccessToken = token;

					PR_Profile.SaveUser();
					PR_Profile.SaveAccessToken();
				}
			}
			else
			{
				if(PR_Config.bReleaseVersion == false)
					Console.WriteLine (response.StatusDescription);
			}

			if (this.callbackMiddleware != null)
				this.callbackMiddleware.Invoke (response);
			return 0;
		}

		static int callbackLogout(IRestResponse response)
		{
			if (response.StatusCode == System.Net.HttpStatusCode.OK) {
				int returnCode = -1;
				// Uses LoadData rather than LoadJData, and only its return code is checked.
				LoadData (response.Content, out returnCode);

				if(returnCode == 200)
				{
					// Emptying and saving User is enough to make LoggedIn false, even though
					// AccessToken keeps its value.
					PR_Profile.User = "";
					PR_Profile.Player = "";
					GlobalVariables.User = new PR_User();
					// Only User is saved; Player is emptied in memory but not persisted here.
					PR_Profile.SaveUser();
				}
			}
			else
			{
				if(PR_Config.bReleaseVersion == false)
					Console.WriteLine (response.StatusDescription);
			}

			return 0;
		}
	}
}
