/*
 * Author resource holding a title and slug parsed from JSON after the base fields. GetData sends a
 * GET to /authors carrying the app details.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_Author : PR_Resource
	{
		public string title;
		public string slug;

		public PR_Author()
		{
		}

		public PR_Author(JObject data) 
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			title = PR_Utility.ParseString(data, "title", false);
			slug = PR_Utility.ParseString(data, "slug", false);

		}


		public static void GetData(Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_Author author = new PR_Author ();
			author.GetDataInternal (callbackFunction);
		}

		/// <summary>
		/// With no callback, the inherited default handler receives the response, so the request is
		/// sent either way.
		/// </summary>
		public void GetDataInternal(Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);

			if (callbackFunction != null)
			{
				Get("/authors", paramHashtable, callbackFunction);
			}
			else
			{
				Get("/authors", paramHashtable, callBackDefault);
			}
		}
	}
}
