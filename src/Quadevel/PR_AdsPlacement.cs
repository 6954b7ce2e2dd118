/*
 * Ad placement resource. SetData fills title and slug from JSON after the base fields, and GetData
 * requests /ads_placements with the app details as parameters.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_AdsPlacement : PR_Resource
	{
		public string title;
		public string slug;

		public PR_AdsPlacement()
		{
		}

		public PR_AdsPlacement(JObject data) 
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			title = PR_Utility.ParseString(data, "title", false);
			slug = PR_Utility.ParseString(data, "slug", false);

		}




		/// <summary>
		/// Creates a throwaway instance only to reach the inherited request helpers. The response
		/// goes to the callback, or to the base default callback when none is given.
		/// </summary>
		public static void GetData(Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_AdsPlacement ads_placement = new PR_AdsPlacement ();
			ads_placement.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal(Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);

			if (callbackFunction != null)
			{
				Get("/ads_placements", paramHashtable, callbackFunction);
			}
			else
			{
				Get("/ads_placements", paramHashtable, callBackDefault);
			}
		}
	}
}
