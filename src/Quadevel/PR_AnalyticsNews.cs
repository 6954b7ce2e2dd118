/*
 * News analytics resource. Besides title and slug, it carries the news and news type ids and three
 * JSON arrays of category and tag references. GetData requests /analytics/news with only the app
 * details, so no news id or filter goes with the query.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_AnalyticsNews : PR_Resource
	{
		public string title;
		public string slug;

		public string news_id;
		public string news_type_id;
		public JArray category_news_ids;
		public JArray category_news_min;
		public JArray tag_ids;

		public PR_AnalyticsNews()
		{
		}

		public PR_AnalyticsNews(JObject data) 
		{

			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			title = PR_Utility.ParseString(data, "title", false);
			slug = PR_Utility.ParseString(data, "slug", false);



			news_id = PR_Utility.ParseString(data, "news_id", false);
			news_type_id = PR_Utility.ParseString(data, "news_type_id", false);
			// The three array fields are kept as raw JArray values, so callers index into them
			// themselves.
			category_news_ids = PR_Utility.ParseArray(data, "category_news_ids");
			category_news_min = PR_Utility.ParseArray(data, "category_news_min");
			tag_ids = PR_Utility.ParseArray(data, "tag_ids");
		}

		/// <summary>
		/// Static entry point: a fresh instance exists only to call the inherited Get.
		/// </summary>
		public static void GetData(Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_AnalyticsNews analytics = new PR_AnalyticsNews ();
			analytics.GetDataInternal (callbackFunction);
		}

		public void GetDataInternal(Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);

			if (callbackFunction != null)
			{
				Get("/analytics/news", paramHashtable, callbackFunction);
			}
			else
			{
				Get("/analytics/news", paramHashtable, callBackDefault);
			}
		}
	}
}
