/*
 * Advertisement resource built from JSON. It holds plain strings and integers for links, fees and
 * placement position, and keeps the related page type, placement and images as nested JSON
 * objects. GetData issues a GET to /advertisements with the app details attached.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_Advertisement : PR_Resource
	{
		public string title;
		public string slug;

		public string page_type_id;
		public string ads_placement_id;
		public string url_applink;
		public string url_web;
		public int monthly_fees;
		public int ads_placement_index;
		/// <summary>
		/// Nested objects stay as raw JSON rather than being turned into typed resources, so
		/// callers read their keys directly.
		/// </summary>
		public JObject page_type;
		public JObject ads_placement;
		public JObject images;

		public PR_Advertisement()
		{
		}

		public PR_Advertisement(JObject data) 
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			title = PR_Utility.ParseString(data, "title", false);
			slug = PR_Utility.ParseString(data, "slug", false);

			page_type_id = PR_Utility.ParseString(data, "page_type_id", false);
			ads_placement_id = PR_Utility.ParseString(data, "ads_placement_id", false);
			url_applink = PR_Utility.ParseString(data, "url_applink", false);
			url_web = PR_Utility.ParseString(data, "url_web", false);
			// Only monthly_fees and ads_placement_index are read as integers. Every other scalar
			// field stays a string, including the id references.
			monthly_fees = PR_Utility.ParseInt(data, "monthly_fees");
			ads_placement_index = PR_Utility.ParseInt(data, "ads_placement_index");

			page_type = PR_Utility.ParseHashtable(data, "page_type");

			ads_placement = PR_Utility.ParseHashtable(data, "ads_placement");

			images = PR_Utility.ParseHashtable(data, "images");
		}




		/// <summary>
		/// Asks /advertisements. Results arrive only through the callback, not as filled
		/// PR_Advertisement objects.
		/// </summary>
		public static void GetData(Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_Advertisement advertisement = new PR_Advertisement ();
			advertisement.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal(Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);

			// A null callback falls back to the inherited default handler, so the request is sent
			// in both branches.
			if (callbackFunction != null)
			{
				Get("/advertisements", paramHashtable, callbackFunction);
			}
			else
			{
				Get("/advertisements", paramHashtable, callBackDefault);
			}
		}
	}
}
