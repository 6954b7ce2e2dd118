/*
 * Models a social post entry parsed from JSON, including its nested news and user_info objects,
 * and fetches paged lists of such entries from three feeds: public, friends and the current user's
 * own. Each static method builds a fresh instance. Its Internal method packs the app details,
 * ordering and paging values into a Hashtable and issues a GET, handing the response to the
 * caller's callback or to the inherited default handler. The three Internal methods are identical
 * apart from the path.
 */
using System.Collections;
using System;

using Newtonsoft.Json.Linq;
using RestSharp;
namespace Quadevel {
	public class PR_Notification : PR_Resource {
		public string type;
		public string user_id;
		/// <summary>
		/// Starts empty, but SetData always overwrites it, whether or not user_info holds an fb_id.
		/// </summary>
		public string user_profile_url="";
		public string news_id;
		public string title;
		public string description;
		public JObject news						= new JObject();
		public JObject user_info					= new JObject();
		Func<IRestResponse, int> callbackMiddleware;
		
		
		public PR_Notification(){}
		public PR_Notification(JObject data){SetData(data);}		
		
		public override void SetData(JObject data){
			base.SetData(data);			
			// These scalar fields come from the top level of data, while news and user_info below
			// are kept as whole JSON objects.
			type				= PR_Utility.ParseString(data, "type",false);
			user_id				= PR_Utility.ParseString(data, "user_id",false);
			news_id				= PR_Utility.ParseString(data, "news_id",false);
			title				= PR_Utility.ParseString(data, "title",false);
			description			= PR_Utility.ParseString(data, "description",false);

			news							= PR_Utility.ParseHashtable(data, "news");
			user_info						= PR_Utility.ParseHashtable(data, "user_info");

			// Builds a large profile picture address on the public graph service from user_info's
			// fb_id; for fb_id 42 the id segment becomes 42 and the type is large. It reads
			// user_info, so it must stay after that field is parsed.
			user_profile_url = String.Format ("http://graph.facebook.com/{0}/picture?type={1}", PR_Utility.ParseString (user_info, "fb_id", false), "large");

		}
		//staic funtions
		
		public static void GetPublicNotifications(string order_by="updated_at", 
		                                     int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_Notification notification = new PR_Notification ();
			notification.GetPublicNotificationsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}
		public static void GetFollowerNotifications(string order_by="updated_at", 
		                                         int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_Notification notification = new PR_Notification ();
			notification.GetFollowerNotificationsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}
		public static void GetMyNotifications(string order_by="updated_at", 
		                                    int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_Notification notification = new PR_Notification ();
			notification.GetMyNotificationsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// With the defaults the request asks for page 0 with 10 items, ordered by updated_at with
		/// order -1.
		/// </summary>
		public void GetPublicNotificationsInternal (string order_by="updated_at", 
		                                      int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			// Hashtable.Add throws on an existing key, so none of the keys added below may already
			// have been placed in input by AddAppDetails.
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if (callbackFunction == null)
				PR_Resource.Get ("/social_post/public", input, callBackDefault);
			else
				PR_Resource.Get ("/social_post/public", input, callbackFunction);
		}
		public void GetFollowerNotificationsInternal (string order_by="updated_at", 
		                                           int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if (callbackFunction == null)
				PR_Resource.Get ("/social_post/friends", input, callBackDefault);
			else
				PR_Resource.Get ("/social_post/friends", input, callbackFunction);
		}
		public void GetMyNotificationsInternal (string order_by="updated_at", 
		                                       int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if (callbackFunction == null)
				PR_Resource.Get ("/social_post/me", input, callBackDefault);
			else
				PR_Resource.Get ("/social_post/me", input, callbackFunction);
		}
	}
}
