/*
 * Holds one mobile advertisement parsed from a JSON object and fetches advertisements from the
 * server, either as a paged list filtered by page type or as one item's details. Each static entry
 * point builds a fresh instance. Its Internal method packs the app details and query values into a
 * Hashtable and issues a GET, routing the response to the caller's callback or to the inherited
 * default handler. ConvertToNews lets an advertisement travel through the same PR_News model as
 * ordinary news, flagged with bIsAdvertisement.
 */
using System.Collections;
using System;

using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel {
	public class PR_MobileAdvertisement : PR_Resource {
		public string title;
		public string slug;
		public string description;
		public string deeplink_url;
		public string button_text;
		public string advertiser_id;
		public JObject advertiser = new JObject();
		public JObject images = new JObject();
		public string image_url;
		public int view_count;
		public JArray page_types_min = new JArray();
		public JArray page_type_ids = new JArray();
		Func<IRestResponse, int> callbackMiddleware;
		
		
		
		public PR_MobileAdvertisement(){}
		public PR_MobileAdvertisement(JObject data){SetData(data);}		
		
		public override void SetData(JObject data){
			base.SetData(data);
			
			title = PR_Utility.ParseString(data, "title",false);
			slug = PR_Utility.ParseString(data, "slug",false);
			description = PR_Utility.ParseString(data, "description",false);
			deeplink_url = PR_Utility.ParseString(data, "deeplink_url",false);
			button_text= PR_Utility.ParseString(data, "button_text",false);
			advertiser_id = PR_Utility.ParseString(data, "advertiser_id",false);
			view_count = PR_Utility.ParseInt(data, "view_count");
			
			advertiser  = PR_Utility.ParseHashtable(data, "advertiser");			
			
			// image_url and both page type arrays are read from inside the nested images object,
			// not from the top level of data, so images must be parsed before them.
			images  = PR_Utility.ParseHashtable(data, "images");
			image_url = PR_Utility.ParseString(images, "banner_url_500",false);
			page_types_min							  = PR_Utility.ParseArray(images, "page_types_min");
			page_type_ids							  = PR_Utility.ParseArray(images, "page_type_ids");
		}

		/// <summary>
		/// Copies the shared fields into a new PR_News, including the inherited my_id and
		/// created_at; fields it does not copy, such as likes_count or posted_at, keep their
		/// PR_News defaults.
		/// </summary>
		public PR_News ConvertToNews () {
			PR_News news = new PR_News ();
			news.my_id			= this.my_id;
			news.title			= this.title;
			news.slug			= this.slug;
			news.description	= this.description;
			news.button_text	= this.button_text;
			news.deeplink_url	= this.deeplink_url;
			news.image_url		= this.image_url;
			news.created_at		= this.created_at;
			news.view_count		= this.view_count;
			news.bIsAdvertisement = true;
			// The author name is the "en" entry of advertiser.title; for an advertiser of
			// {title:{en:"Shop"}} it becomes "Shop".
			news.author_name = PR_Utility.ParseString (PR_Utility.ParseHashtable (this.advertiser, "title"), "en", false);
			return news;
		}
		
		//staic funtions
		
		public static void GetAdvertisements(string page_type_id, string order_by="updated_at", 
		                              int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_MobileAdvertisement adv = new PR_MobileAdvertisement ();
			adv.GetAdvertisementsInternal (page_type_id, order_by,  order, page_index, count_per_page, callbackFunction);
		}
		public static void GetAdvertisementDetails(string news_id , Func<IRestResponse, int> callbackFunction = null){
			PR_MobileAdvertisement adv = new PR_MobileAdvertisement ();
			adv.GetAdvertisementDetailsInternal (news_id, callbackFunction);
		}
		public void GetAdvertisementsInternal (string page_type_id, string order_by="updated_at", 
		                                int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {	
			
			Hashtable input = new Hashtable ();
			// Hashtable.Add throws on a duplicate key, so none of the keys added below may already
			// have been put in input by AddAppDetails.
			PR_Resource.AddAppDetails (ref input);
			input.Add("page_type_id", page_type_id);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/mobile_advertisements", input, callBackDefault);
			else
				PR_Resource.Get ("/mobile_advertisements", input, callbackFunction);
		}
		public void GetAdvertisementDetailsInternal (string mobile_advertisement_id, Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("mobile_advertisement_id", mobile_advertisement_id);
			if(callbackFunction==null)
				PR_Resource.Get ("/mobile_advertisement/details", input, callBackDefault);
			else
				PR_Resource.Get ("/mobile_advertisement/details", input, callbackFunction);
		}	
		
	}
}
