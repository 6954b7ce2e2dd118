/*
 * Models a page type record and fetches the list of them, in the same way as the news site
 * resource. SetData reads title and slug after the shared fields, and GetData sends a GET to
 * /page_types with the standard app details attached.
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
	public class PR_PageType : PR_Resource
	{
		public string		title;
		public string		slug;

		// Use this for initialization
		public PR_PageType ()
		{
		}

		public PR_PageType (JObject data)
		{
			SetData (data);
		}

		public override void SetData (JObject data)
		{
			base.SetData (data);

			title							= PR_Utility.ParseString(data, "title", false);
			slug							= PR_Utility.ParseString(data, "slug", false);
		}

		public static void GetData (Func<IRestResponse, int> callbackFunction = null)
		{
			// A throwaway instance is built because the fallback callback, callBackDefault, is an
			// instance method.
			PR_PageType 			pageType		= new PR_PageType();
			pageType.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal (Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			if(callbackFunction != null) Get ("/page_types", data, callbackFunction);
			else Get ("/page_types", data, callBackDefault);
		}
	}
}
