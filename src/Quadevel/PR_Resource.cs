/*
 * Base for the server-backed resources: it parses the fields each record shares, unwraps the
 * server's JSON envelope of code and message, and sends requests through PR_Connector. The shown
 * subclasses override SetData and call the base version first. To send a request they build a
 * Hashtable, stamp it with AddAppDetails and pass it to Get or Post, which put PR_Config.Host in
 * front of the path. Responses arrive in a Func<IRestResponse, int> callback, where the Load
 * helpers turn the body into a status code and a payload.
 */
using System;
using System.Collections;
using System.Dynamic;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_Resource
	{
		/// <summary>
		/// Holds the raw _id object: ID reads its $oid key on each access, while my_id keeps the
		/// value parsed during SetData.
		/// </summary>
		public JObject		_id 				= new JObject();
		public string	 	my_id				= "";
		/// <summary>
		/// Read from PR_Config when the instance is constructed.
		/// </summary>
		public string 		secret_code 		= PR_Config.SecretCode;
		public DateTime		created_at;
		public DateTime 	updated_at;

		public string 	ID {
			get { return PR_Utility.ParseString (_id, "$oid", false); }
		}

		public static string AppID {
			get { return "YOUR_APP_ID"; }
		}

		public static string AppKey {
			get { return "YOUR_APP_KEY"; }
		}

		protected virtual string Host ()
		{
			return PR_Config.Host;
		}

		public virtual void SetData (JObject data)
		{
			_id 			= PR_Utility.ParseHashtable (data, "_id");
			my_id			= PR_Utility.ParseString (PR_Utility.ParseHashtable (data, "_id"), "$oid", false);
			created_at 		= PR_Utility.ParseDate (data, "created_at");
			// Shifts the parsed time by the local zone's UTC offset at that instant; for example,
			// 10:00 becomes 12:00 where the offset is +2 hours. updated_at below is shifted the
			// same way.
			created_at 		+= System.TimeZone.CurrentTimeZone.GetUtcOffset(created_at);

			updated_at 		= PR_Utility.ParseDate (data, "updated_at");
			updated_at 		+= System.TimeZone.CurrentTimeZone.GetUtcOffset(updated_at);
		}

		/// <summary>
		/// Parses a body of the form {code, message}. When both keys exist, statusCode takes code
		/// and the message object is returned whatever the code is. For text that does not parse,
		/// or a missing key, it returns an empty JObject and leaves statusCode at -1.
		/// </summary>
		public static JObject LoadData (string strContent, out int statusCode)
		{
			JObject 	returnJSON 	= new JObject();
			statusCode		= -1;


			try 
			{
				returnJSON 		= JObject.Parse(strContent);
				if(returnJSON != null && returnJSON["message"] != null && returnJSON["code"] != null)
				{
					statusCode 			= PR_Utility.ParseInt(returnJSON, "code");
					return PR_Utility.ParseHashtable(returnJSON, "message");
				}
			} 
			catch (Exception e){}
			return new JObject();
		}

		/// <summary>
		/// Takes the same steps as LoadData and gives the same result for the same input.
		/// </summary>
		public static JObject LoadJData (string strContent, out int statusCode)
		{
			JObject returnJSON = new JObject ();
			statusCode = -1;

			try {
				returnJSON = JObject.Parse (strContent);
				if (returnJSON != null && returnJSON ["message"] != null && returnJSON ["code"] != null) {
					statusCode = PR_Utility.ParseInt (returnJSON, "code");
					return PR_Utility.ParseHashtable(returnJSON, "message");
				}
			} catch (Exception e) {
			}
			return new JObject ();
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so this must run on a table that holds none of
		/// these four keys yet. time_stamp is the current UTC time in ticks.
		/// </summary>
		public static void AddAppDetails (ref Hashtable data)
		{
			data.Add ("access_token", PR_Profile.AccessToken);
			data.Add ("platform", Utilities.GetPlatform ());
			data.Add ("device_id", Utilities.GetDeviceID ());
			data.Add ("time_stamp", DateTime.UtcNow.Ticks);
		}

		/// <summary>
		/// Like LoadData but for list payloads. The message array is returned only when code is
		/// 200, so a code of 404 leaves statusCode at 404 and returns an empty JArray.
		/// </summary>
		public static JArray LoadDataArray (string strContent, out int statusCode)
		{
			JObject 	returnJSON 	= new JObject();
			statusCode		= -1;


			try 
			{
				returnJSON 		= JObject.Parse(strContent);
				if(returnJSON != null && returnJSON["message"] != null && returnJSON["code"] != null)
				{
					statusCode 			= PR_Utility.ParseInt(returnJSON, "code");
					if (statusCode == 200)
					{
						JArray 		jsonMsg	= PR_Utility.ParseArray(returnJSON, "message");
						return jsonMsg;
					}
				}
			} 
			catch (Exception e){}
			return new JArray();
		}

		/// <summary>
		/// Takes the same steps as LoadDataArray, including the check for code 200.
		/// </summary>
		public static JArray LoadJDataArray (string strContent, out int statusCode)
		{
			JObject returnJSON = new JObject ();
			statusCode = -1;

			try {
				returnJSON = JObject.Parse (strContent);
				if (returnJSON != null && returnJSON ["message"] != null && returnJSON ["code"] != null) {
					statusCode = PR_Utility.ParseInt (returnJSON, "code");
					if (statusCode == 200) {
						JArray 		jsonMsg	= PR_Utility.ParseArray(returnJSON, "message");
						return jsonMsg;
					}
				}
			} catch (Exception e) {
			}
			return new JArray ();
		}

		public static void CheckInternetConnection (Func<IRestResponse, int> callbackFunction = null)
		{
			PR_Connector.instance.HttpGetDirect (PR_Config.Host + "/check_connection", null, callbackFunction);
		}

		/// <summary>
		/// Fallback used when a caller passes no callback. It prints the body only when
		/// bReleaseVersion is false and always returns 0.
		/// </summary>
		protected int callBackDefault (IRestResponse response)
		{
			if (!PR_Config.bReleaseVersion)
				Console.WriteLine (response.Content);
			return 0;
		}
		//################################################################################################
		public static void GetDirect (string direct_url, Hashtable data, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_Connector.instance.HttpGetDirect (direct_url, data, callbackFunction);
		}
		/// <summary>
		/// relativeUrl is appended to PR_Config.Host exactly as given, so it needs its leading
		/// slash, as in /tags.
		/// </summary>
		public static void Get (string relativeUrl, Hashtable data, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_Connector.instance.HttpGetDirect (PR_Config.Host + relativeUrl, data, callbackFunction);
		}

		public static void Post (string relativeUrl, Hashtable data, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_Connector.instance.HttpPostDirect (PR_Config.Host + relativeUrl, data, callbackFunction);
		}
	}
}
