/*
 * Models a news site record and fetches the list of them. SetData fills title, slug and website
 * after PR_Resource parses the shared fields. GetData sends a GET to /news_sites with the standard
 * app details, and the response goes to the caller's callback.
 */
using System;
using System.Dynamic;
using System.Net.Sockets;
using System.Collections;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Quadevel
{
	public class PR_NewsSite : PR_Resource
	{
		public string		title;
		public string		slug;
		public string		website;

		// Use this for initialization
		public PR_NewsSite ()
		{
		}

		public PR_NewsSite (JObject data)
		{
			SetData (data);
		}

		public override void SetData (JObject data)
		{
			base.SetData (data);

			title							= PR_Utility.ParseString(data, "title", false);
			slug							= PR_Utility.ParseString(data, "slug", false);
			website							= PR_Utility.ParseString(data, "website", false);
		}

		public static void GetData (Func<IRestResponse, int> callbackFunction = null)
		{
			PR_NewsSite 			newsSite		= new PR_NewsSite();
			newsSite.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal (Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			// Without a callback the response goes to callBackDefault, which only prints it
			// outside release builds.
			if(callbackFunction != null) Get ("/news_sites", data, callbackFunction);
			else Get ("/news_sites", data, callBackDefault);
		}
	}
}
