/*
 * Models a news type parsed from JSON, with a JSON-object title and a slug, and fetches the list
 * of news types with a GET routed to the caller's callback or to the default handler.
 */
using System.Collections;
using System;

using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel {
	public class PR_NewsType : PR_Resource {
		public JObject title = new JObject();
		public string slug;
		public string website;
		
		
		
		public PR_NewsType(){}
		public PR_NewsType(JObject data){SetData(data);}		
		
		public override void SetData(JObject data){
			base.SetData(data);
			
			title = PR_Utility.ParseHashtable(data, "title");
			slug = PR_Utility.ParseString(data, "slug",false);
		}
		
		
		
		//staic funtions
		
		public static void GetData(Func<IRestResponse, int> callbackFunction = null) {
			PR_NewsType newsType = new PR_NewsType ();
			newsType.GetDataInternal (callbackFunction);
		}
		public void GetDataInternal (Func<IRestResponse, int> callbackFunction = null) {
			// Only the app details are sent; this request carries no paging or filter values.
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			if (callbackFunction != null) {
				PR_Resource.Get ("/news_types", input, callbackFunction);
			} else {
				PR_Resource.Get ("/news_types", input, callBackDefault);
			}
		}
		
		
	}
}
