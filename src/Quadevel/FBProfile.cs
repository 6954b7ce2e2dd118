/*
 * Holds a Facebook user's profile fields and fetches them from the Graph API /me endpoint using
 * the current access token. SetData copies the fields out of a JSON object. LoadProfile sends the
 * request and hands the raw response to a callback, which by default just prints the body.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections;
using Square.Picasso;
using Xamarin.Facebook;
using Xamarin.Facebook.Login.Widget;
using Xamarin.Facebook.Share.Model;
using RestSharp;

namespace Quadevel
{
	public class FBProfile : PR_Resource
	{
		public string facebook_id;
		public string username;
		public string name;
		public string email;
		public string profile_url_small;
		public string profile_url;


		public FBProfile ()
		{
		}

		public FBProfile(JObject jObject) {

            SetData(jObject);
        }


        public void SetData(JObject jObject)
        {
			facebook_id = PR_Utility.ParseString(jObject, "facebook_id", true);
			username = PR_Utility.ParseString(jObject, "username", true);
			name = PR_Utility.ParseString(jObject, "name", true);
            email = PR_Utility.ParseString(jObject, "email", true);
        }

		/// <summary>
		/// With no current access token, no request is sent. A supplied callback is then called
		/// with null, so callbacks must accept a null response.
		/// </summary>
		public void LoadProfile(string facebook_id, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			if (AccessToken.CurrentAccessToken != null)
            {
				Hashtable paramHashtable = new Hashtable();
				paramHashtable.Add("access_token", AccessToken.CurrentAccessToken.Token);
				paramHashtable.Add("fields", "id,name,email,location,picture,birthday,gender,locale");

				if (callbackFunction == null)
				{
					GetDirect("https://graph.facebook.com/me", paramHashtable, callbackDefault);
				}
				else
				{
					GetDirect("https://graph.facebook.com/me", paramHashtable, callbackFunction);
				}
            }
            else
            {
				if (callbackFunction != null)
				{
					callbackFunction(null);
				}
            }
		}

		/// <summary>
		/// The default callback writes the response body to the console and returns 0.
		/// </summary>
		protected static int callbackDefault(RestSharp.IRestResponse response)
		{
			Console.WriteLine(response.Content);
			return (0);
		}
	}
}
