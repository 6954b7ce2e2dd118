/*
 * Models a tag record and fetches all tags. After the shared fields, SetData reads user_id, slug,
 * news_count and a title, which is an object rather than a string. GetData sends a GET to /tags
 * with the standard app details.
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
	public class PR_Tag : PR_Resource
	{
		public string		user_id;
		/// <summary>
		/// Starts as an empty JObject and is replaced by the parsed title object in SetData.
		/// </summary>
		public JObject		title			= new JObject();
		public string		slug;
		public int			news_count;

		// Use this for initialization
		public PR_Tag ()
		{
		}

		public PR_Tag (JObject data)
		{
			SetData (data);
		}

		public override void SetData (JObject data)
		{
			base.SetData (data);

			user_id							= PR_Utility.ParseString(data, "user_id", false);
			slug							= PR_Utility.ParseString(data, "slug", false);
			title							= PR_Utility.ParseHashtable (data, "title");
			news_count						= PR_Utility.ParseInt (data, "news_count");
		}

		public static void GetData (Func<IRestResponse, int> callbackFunction = null)
		{
			PR_Tag 			tag		= new PR_Tag();
			tag.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal (Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			if(callbackFunction != null) Get ("/tags", data, callbackFunction);
			else Get ("/tags", data, callBackDefault);
		}
	}
}
