/*
 * Models a news category parsed from JSON and fetches the full category list from the server. The
 * static GetData makes a throwaway instance and hands the response to the caller's callback, or to
 * the inherited default handler when none is given.
 */
using System.Collections;
using System;

using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel {
	public class PR_CategoryNews : PR_Resource {
		public JObject title = new JObject();
		public string slug;
		public int news_count;

		
		
		
		public PR_CategoryNews(){}
		public PR_CategoryNews(JObject data){SetData(data);}		
		
		public override void SetData(JObject data){
			base.SetData(data);

			// title is kept as a whole JSON object, not flattened to one string.
			title = PR_Utility.ParseHashtable(data, "title");
			slug = PR_Utility.ParseString(data, "slug",false);
			news_count = PR_Utility.ParseInt(data, "news_count");
		}
		
		
		
		//staic funtions
		
		public static void GetData(Func<IRestResponse, int> callbackFunction = null) {
			 PR_CategoryNews cNews = new PR_CategoryNews ();
			cNews.GetDataInternal (callbackFunction);
		}
		public void GetDataInternal (Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			if (callbackFunction != null) {
				PR_Resource.Get ("/category_news", input, callbackFunction);
			} else {
				Get ("/category_news", input, callBackDefault);
			}
		}
		
		
	}
}
