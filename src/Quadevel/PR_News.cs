/*
 * Models one news item parsed from JSON and wraps the news server calls: paged lists, search,
 * saved, liked and filtered news, details, like, unlike, share and subscriptions. SetData fills
 * the list-entry fields, while SetFullData also fills links, nested objects and per-item arrays;
 * ProcessTexts then rewrites the display texts. Each static method creates a fresh instance and
 * calls its Internal counterpart, which packs app details and parameters into a Hashtable. Reads
 * issue GETs answered to the caller's callback or the default handler; writes issue POSTs through
 * callbackUserInfo, which stores the returned user before calling the caller back.
 */
using System.Collections;
using System;

using Newtonsoft.Json.Linq;
using RestSharp;
namespace Quadevel {
	public class PR_News : PR_Resource {
		public string title;
		public string author_name;
		public string slug;
		public string description;
		public string author_id;
		public string news_type_id;
		public string news_site_id;
		public string original_link;
		public string reference_link;
		/// <summary>
		/// Neither SetData nor SetFullData sets button_text or deeplink_url;
		/// PR_MobileAdvertisement.ConvertToNews fills them for advertisements.
		/// </summary>
		public string button_text;
		public string image_url;
		public string video_url;

		public string deeplink_url;

		public int view_count;
		public int likes_count;
		public int comments_count;
		public int shares_count;
		public DateTime posted_at;
		public JObject author						= new JObject();
		public JObject news_type					= new JObject();
		public JObject news_site					= new JObject();
		public JObject images						= new JObject();
		public JArray category_news					= new JArray();
		public JArray category_news_ids				= new JArray();
		public JArray titles						= new JArray();
		public JArray descriptions					= new JArray();
		public JArray image_urls					= new JArray();
		public JArray video_urls					= new JArray();
		public JArray category_news_min				= new JArray();
		public JArray tag_ids						= new JArray();
		/// <summary>
		/// Set to true by PR_MobileAdvertisement.ConvertToNews, marking an item built from an
		/// advertisement rather than parsed from a news response.
		/// </summary>
		public bool bIsAdvertisement = false;

		
		/// <summary>
		/// Holds the caller's callback for the pending POST. The like, unlike, share and subscribe
		/// methods set it just before posting, and callbackUserInfo invokes it when the response
		/// arrives. There is one field per instance, so a second POST on the same instance replaces
		/// the first callback; the static wrappers sidestep this by using a fresh instance per
		/// request.
		/// </summary>
		Func<IRestResponse, int> callbackMiddleware;
		
		
		public PR_News(){}
		public PR_News(JObject data){SetData(data);}		
		
		/// <summary>
		/// Parses only the subset of fields a list entry carries. SetFullData repeats these same
		/// lines and adds the detail fields, so a change to a shared field has to be made in both
		/// places.
		/// </summary>
		public override void SetData(JObject data){
			base.SetData(data);

			title				= PR_Utility.ParseString(data, "title",false);
			slug				= PR_Utility.ParseString(data, "slug",false);
			description			= PR_Utility.ParseString(data, "description",false);
			author_id			= PR_Utility.ParseString(data, "author_id",false);
			news_type_id		= PR_Utility.ParseString(data, "news_type_id",false);
			image_url			= PR_Utility.ParseString(data, "image_url",false);
			video_url			= PR_Utility.ParseString(data, "video_url",false);
			view_count			= PR_Utility.ParseInt(data, "view_count");
			likes_count			= PR_Utility.ParseInt(data, "likes_count");
			comments_count		= PR_Utility.ParseInt(data, "comments_count");
			shares_count		= PR_Utility.ParseInt(data, "shares_count");

			author				= PR_Utility.ParseHashtable(data, "author");
			// author_name is the "mm" entry of author.title; for an author of {title:{mm:"A"}} it
			// becomes "A". ConvertToNews reads the "en" entry instead.
			author_name			= PR_Utility.ParseString(PR_Utility.ParseHashtable(author, "title"), "mm",false);
			posted_at			= PR_Utility.ParseDate(data, "posted_at");

		}

		/// <summary>
		/// Calls base.SetData rather than SetData, so the list fields are parsed once here instead
		/// of twice. The titles and descriptions arrays it fills are the ones ProcessTexts later
		/// rewrites.
		/// </summary>
		public void SetFullData(JObject data){
			base.SetData(data);
			
			title					= PR_Utility.ParseString(data, "title",false);
			slug					= PR_Utility.ParseString(data, "slug",false);
			description				= PR_Utility.ParseString(data, "description",false);
			author_id				= PR_Utility.ParseString(data, "author_id",false);
			news_type_id			= PR_Utility.ParseString(data, "news_type_id",false);
			image_url				= PR_Utility.ParseString(data, "image_url",false);
			video_url				= PR_Utility.ParseString(data, "video_url",false);
			view_count				= PR_Utility.ParseInt(data, "view_count");
			likes_count				= PR_Utility.ParseInt(data, "likes_count");
			comments_count			= PR_Utility.ParseInt(data, "comments_count");
			shares_count			= PR_Utility.ParseInt(data, "shares_count");
			author					= PR_Utility.ParseHashtable(data, "author");
			author_name				= PR_Utility.ParseString(PR_Utility.ParseHashtable(author, "title"), "mm",false);
			original_link			= PR_Utility.ParseString(data, "original_link",false);
			reference_link			= PR_Utility.ParseString(data, "reference_link",false);
			news_type				= PR_Utility.ParseHashtable(data, "news_type");
			news_site				= PR_Utility.ParseHashtable(data, "news_site");
			images					= PR_Utility.ParseHashtable(data, "images");
			category_news			= PR_Utility.ParseArray(data, "category_news");
			category_news_ids		= PR_Utility.ParseArray(data, "category_news_ids");
			titles					= PR_Utility.ParseArray(data, "titles");
			descriptions			= PR_Utility.ParseArray(data, "descriptions");
			image_urls				= PR_Utility.ParseArray(data, "image_urls");
			video_urls				= PR_Utility.ParseArray(data, "video_urls");
			category_news_min		= PR_Utility.ParseArray(data, "category_news_min");
			tag_ids					= PR_Utility.ParseArray(data, "tag_ids");
			posted_at				= PR_Utility.ParseDate(data, "posted_at");

		}

		/// <summary>
		/// Rewrites only the title through MMText.processText; ProcessTexts also covers description
		/// and the titles and descriptions arrays.
		/// </summary>
		public void ProcessTextsMin(){
			title = Lordatec.MMText.MMText.processText (title, 1, true, false);
		}
		/// <summary>
		/// Overwrites the stored strings with their processed form, so calling it twice runs
		/// already processed text through processText again.
		/// </summary>
		public void ProcessTexts(){
			title = Lordatec.MMText.MMText.processText (title, 1, true, false);
			description = Lordatec.MMText.MMText.processText (description, 1, true, false);
			JArray processedTitles = new JArray();
			// The foreach casts each JToken to string, so every element must be a JSON string or
			// null; an object or array element throws. The new arrays are swapped in only after
			// both loops finish, so a throw leaves titles and descriptions as they were.
			foreach(string t in titles){ processedTitles.Add(Lordatec.MMText.MMText.processText(t, 1, true, false)); }
			JArray processedDescriptions = new JArray();
			foreach(string t in descriptions){ processedDescriptions.Add(Lordatec.MMText.MMText.processText(t, 1, true, false)); }
			titles = processedTitles;
			descriptions = processedDescriptions;
		}
		
		//staic funtions
		
		public static void GetNews(string news_type_id, string category_news_ids, string tag_ids, string order_by="updated_at", 
		                                     int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.GetNewsInternal (news_type_id, category_news_ids,  tag_ids,  order_by,  order,  page_index,  count_per_page,  callbackFunction);
		}
		public static void SearchNews(string title, string order_by="updated_at", 
		                          int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.SearchNewsInternal (title, order_by,  order, page_index, count_per_page, callbackFunction);
		}		
		
		public static void GetSavedNews(string order_by="updated_at", 
		                                int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.GetSavedNewsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}		
		public static void GetLikedNews(string order_by="updated_at", 
		                           int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.GetLikedNewsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}		
		public static void GetNewsInfo(string news_id ,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.GetNewsInfoInternal (news_id, callbackFunction);
		}		
		public static void LikeNews(string news_id ,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.LikeNewsInternal (news_id,  callbackFunction);
		}		
		public static void UnLikeNews(string news_id ,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.UnLikeNewsInternal (news_id,  callbackFunction);
		}		
		public static void ShareNews(string news_id , Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.ShareNewsInternal (news_id, callbackFunction);
		}		
		public static void GetFilteredNews(string order_by="updated_at", 
		                                   int order = -1, int page_index = 0, int count_per_page = 10,Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.GetFilteredNewsInternal (order_by,  order, page_index, count_per_page, callbackFunction);
		}		
		public static void SubscribeToCategory(string category_news_id , Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.SubscribeToCategoryInternal (category_news_id, callbackFunction);
		}		
		public static void SubscribeToNewsType(string news_type_id , Func<IRestResponse, int> callbackFunction = null){
			PR_News news = new PR_News ();
			news.SubscribeToNewsTypeInternal (news_type_id, callbackFunction);
		}
		
		/// <summary>
		/// Values go to the server as given: category and tag ids travel as single strings, and
		/// null values are stored in the Hashtable rather than rejected. With the defaults the
		/// request asks for page 0 with 10 items, ordered by updated_at with order -1.
		/// </summary>
		public void GetNewsInternal (string news_type_id, string category_news_ids, string tag_ids, string order_by="updated_at", 
		                                  int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_type_id", news_type_id);
			input.Add ("category_news_ids", category_news_ids);
			input.Add ("tag_ids", tag_ids);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/news", input, callBackDefault);
			else
				PR_Resource.Get ("/news", input, callbackFunction);
		}
		public void SearchNewsInternal (string title, string order_by="updated_at", 
		                             int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("title", title);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/news/search", input, callBackDefault);
			else
				PR_Resource.Get ("/news/search", input, callbackFunction);
		}
		/// <summary>
		/// Takes the same paging parameters as GetNewsInternal but no filters. The saved, liked and
		/// filtered lists differ only in their path.
		/// </summary>
		public void GetSavedNewsInternal (string order_by="updated_at", 
		                               int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/news/saved", input, callBackDefault);
			else
				PR_Resource.Get ("/news/saved", input, callbackFunction);

		}
		public void GetLikedNewsInternal (string order_by="updated_at", 
		                                  int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/news/likes", input, callBackDefault);
			else
				PR_Resource.Get ("/news/likes", input, callbackFunction);

		}
		public void GetFilteredNewsInternal (string order_by="updated_at", 
		                                     int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("order_by", order_by);
			input.Add ("order", order);
			input.Add ("page_index", page_index);
			input.Add ("count_per_page", count_per_page);
			if(callbackFunction==null)
				PR_Resource.Get ("/news/filters", input, callBackDefault);
			else
				PR_Resource.Get ("/news/filters", input, callbackFunction);
		}
		public void SubscribeToCategoryInternal (string category_news_id,  Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("category_news_id", category_news_id);
			// The callback has to be stored before Post, because callbackUserInfo reads
			// callbackMiddleware when the response returns. With a null callback the user update
			// still happens, but no caller is notified.
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/subscribe/category", input, callbackUserInfo);
		}
		public void SubscribeToNewsTypeInternal (string news_type_id,  Func<IRestResponse, int> callbackFunction = null) {			
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_type_id", news_type_id);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/subscribe/news_type", input, callbackUserInfo);
		}
		
		/// <summary>
		/// Fetches one item by news_id. The response goes to the caller's callback or to
		/// callBackDefault, not through callbackUserInfo, so the stored user is left untouched.
		/// </summary>
		public void GetNewsInfoInternal (string news_id, Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_id", news_id);
			if(callbackFunction==null)
				PR_Resource.Get ("/news/details", input, callBackDefault);
			else
				PR_Resource.Get ("/news/details", input, callbackFunction);
		}		
		/// <summary>
		/// Like, unlike and share differ only in their path. Each POSTs news_id and, through
		/// callbackUserInfo, replaces the stored user with the one the server returns.
		/// </summary>
		public void LikeNewsInternal (string news_id,  Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_id", news_id);			
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/news/like", input, callbackUserInfo);
		}
		public void UnLikeNewsInternal (string news_id,  Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_id", news_id);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/news/unlike", input, callbackUserInfo);
		}
		public void ShareNewsInternal (string news_id, Func<IRestResponse, int> callbackFunction = null) {
			Hashtable input = new Hashtable ();
			PR_Resource.AddAppDetails (ref input);
			input.Add ("news_id", news_id);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/news/share", input, callbackUserInfo);
		}
		
		/// <summary>
		/// Shared response handler for every POST in this class. Only an HTTP 200 whose parsed body
		/// also reports code 200 updates the profile: the returned user is saved through PR_Profile
		/// and GlobalVariables.User is refreshed from PR_User.User. Any other HTTP status is only
		/// logged, and only outside release builds. The caller's callback then runs in every case
		/// with the raw response, so it must check for success itself.
		/// </summary>
		int callbackUserInfo (IRestResponse response) {
			if (response.StatusCode == System.Net.HttpStatusCode.OK) {
				// Starts at -1 so it cannot equal 200 unless LoadJData sets it.
				int code = -1;
				JObject the_user					= LoadJData (response.Content, out code);
				if(code == 200){
					PR_Profile.User = the_user.toJson();
					PR_Profile.SaveUser();
					GlobalVariables.User				= PR_User.User;
				}
			} else {
				if(!PR_Config.bReleaseVersion)
					Console.WriteLine ("Error" + response.StatusDescription + "code");
			}
			if (callbackMiddleware != null) {
				callbackMiddleware.Invoke (response);
			}
			return 0;
		}
		
	}
}
