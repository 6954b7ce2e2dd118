/*
 * Client for social posts: it parses a post record and wraps the endpoints for creating, updating,
 * deleting, listing, reading, liking, sharing and commenting on posts. Each public static method
 * builds a throwaway PR_SocialPost and calls its matching Internal method. The instance is needed
 * because the fallback callback, callBackDefault, is an instance member. Every Internal method
 * starts a Hashtable with AddAppDetails, adds its own fields, and sends it with Get for reads or
 * Post for changes. Results come back only through the callback, never as a return value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel {
	public class PR_SocialPost : PR_Resource
	{
		public string       title       = "";
		public string       description = "";
		public string       type        = "";
		public string       user_id     = "";
		public string       news_id     = "";

		/// <summary>
		/// These nested objects, from the user_info and news keys, are kept as raw JObjects rather
		/// than parsed into resource types.
		/// </summary>
		public JObject       user_info;
		public JObject       news;

		public int            view_count;
		public int            likes_count;
		public int            comments_count;
		public int            shares_count;


		// Use this for initialization
		public PR_SocialPost ()
		{
		}

		public PR_SocialPost (JObject data)
		{
			SetData (data);
		}

		public override void SetData (JObject data)
		{
			// The shared fields such as _id and the timestamps are parsed first, then the post
			// keys are read from the same object.
			base.SetData (data);

			title                = PR_Utility.ParseString (data,       "title", false);
			description          = PR_Utility.ParseString (data,       "description", false);
			type                 = PR_Utility.ParseString (data,       "type", false);
			news_id              = PR_Utility.ParseString (data,       "news_id", false);
			user_id              = PR_Utility.ParseString (data,       "user_id", false);

			user_info            = PR_Utility.ParseHashtable(data,      "user_info");
			news                 = PR_Utility.ParseHashtable(data,      "news");

			likes_count          = PR_Utility.ParseInt (data,          "likes_count");
			comments_count       = PR_Utility.ParseInt (data,          "comments_count");
			shares_count         = PR_Utility.ParseInt (data,          "shares_count");

		}

		public static void AddNewPost (string title, string descrption, string type, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.AddNewPostInternal (title, descrption, type, callbackFunction);
		}

		public static void DeletePost (string social_post_id, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.DeletePostInternal (social_post_id, callbackFunction);
		}

		public static void UpdatePost (string social_post_id, string title, string descrption, string type, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.UpdatePostInternal (social_post_id, title, descrption, type, callbackFunction);
		}

		/// <summary>
		/// The defaults ask for 10 posts at page_index 0, sorted by updated_at with order -1.
		/// user_ids must not be null, because the Internal method enumerates it.
		/// </summary>
		public static void GetSocialPosts (List<string> user_ids, string application_id, string type = "", string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.GetSocialPostsInternal (user_ids, application_id, type, order_by, order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Lists the signed-in user's own posts by sending PR_User.User.my_id as the user filter.
		/// </summary>
		public static void GetMyPosts (string application_id, string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.GetMyPostsInternal (application_id, order_by, order, page_index, count_per_page, callbackFunction);
		}

		public static void GetPostDetails (string social_post_id, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.GetPostDetailsInternal (social_post_id, callbackFunction);
		}

		public static void LikePost (string social_post_id, bool status, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.LikePostInternal (social_post_id, status, callbackFunction);
		}

		public static void SharePost (string social_post_id, string title, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.SharePostInternal (social_post_id, title, callbackFunction);
		}

		public static void CommentPost (string social_post_id, string comment, Func<IRestResponse, int> callbackFunction = null)
		{
			PR_SocialPost 			socialPost		= new PR_SocialPost();
			socialPost.CommentPostInternal (social_post_id, comment, callbackFunction);
		}
		//################################################################################################
		public void AddNewPostInternal (string title, string description, string type, Func<IRestResponse, int> callbackFunction = null)
		{
			// Fields are added after AddAppDetails, so reusing one of its keys, such as platform,
			// would throw from Hashtable.Add.
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			data.Add ("title", title);
			data.Add ("description", description);
			data.Add ("type", type);
			// A null callback falls back to callBackDefault, so the POST still has a handler for
			// its response.
			if (callbackFunction == null) Post("/social/posts", data, callBackDefault);
			else Post("/social/posts", data, callbackFunction);
		}

		public void DeletePostInternal (string social_post_id, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			data.Add ("social_post_id", social_post_id);
			// Deletion is a POST to its own path carrying only the id, not an HTTP DELETE.
			if (callbackFunction == null) Post("/social/post/delete", data, callBackDefault);
			else Post("/social/post/delete", data, callbackFunction);
		}

		public void UpdatePostInternal (string social_post_id, string title, string description, string type, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			// Update sends all three content fields every time; an empty string still adds the
			// key, with an empty value.
			data.Add ("social_post_id", social_post_id);
			data.Add ("title", title);
			data.Add ("description", description);
			data.Add ("type", type);
			if (callbackFunction == null) Post("/social/post/update", data, callBackDefault);
			else Post("/social/post/update", data, callbackFunction);
		}

		public void GetSocialPostsInternal (List<string> user_ids, string application_id = "", string type = "", string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			// Joins the ids with a trailing comma, so ["a", "b"] becomes "a,b,".
			StringBuilder strIds	= new StringBuilder();
			foreach (var value in user_ids) {
				strIds.Append(value + ",");
			}
			// An empty or id-less list would leave the field blank, so the literal 1234 is sent in
			// its place.
			if (strIds.Length <= 0) {
				strIds.Append ("1234");
			}
			data.Add ("user_ids", strIds);
			data.Add ("application_id", application_id);
			data.Add ("type", type);
			data.Add ("order_by", order_by);
			// order, page_index and count_per_page go in as int values, not strings.
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);
			if (callbackFunction == null) Get("/social/posts", data, callBackDefault);
			else Get("/social/posts", data, callbackFunction);
		}

		/// <summary>
		/// Unlike GetSocialPostsInternal, this sends no type filter and calls the /v1.1 path.
		/// </summary>
		public void GetMyPostsInternal (string application_id = "", string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			// If PR_User.User is null, this line throws a NullReferenceException before any
			// request is sent.
			data.Add ("user_ids", PR_User.User.my_id);
			data.Add ("application_id", application_id);
			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);
			if (callbackFunction == null) Get("/v1.1/social/posts", data, callBackDefault);
			else Get("/v1.1/social/posts", data, callbackFunction);
		}

		public void GetPostDetailsInternal (string social_post_id = "", Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			data.Add ("social_post_id", social_post_id);
			// Reads one post by id with a GET, while the like, share and comment actions below all
			// use POST.
			if (callbackFunction == null) Get("/social/post/details", data, callBackDefault);
			else Get("/social/post/details", data, callbackFunction);
		}

		public void LikePostInternal (string social_post_id = "", bool status = true, Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			data.Add ("social_post_id", social_post_id);
			// The flag is sent as the strings "true" or "false" rather than as a bool value.
			if (status) data.Add ("status", "true");
			else data.Add ("status", "false");
			if (callbackFunction == null) Post("/social/post/like", data, callBackDefault);
			else Post("/social/post/like", data, callbackFunction);
		}

		public void SharePostInternal (string social_post_id = "", string title = "", Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			// A share carries its own title next to the id of the post being shared.
			data.Add ("title", title);
			data.Add ("social_post_id", social_post_id);
			if (callbackFunction == null) Post("/social/post/share", data, callBackDefault);
			else Post("/social/post/share", data, callbackFunction);
		}

		/// <summary>
		/// The comment text travels under the key title, because CommentPost passes its comment
		/// argument into this title parameter.
		/// </summary>
		public void CommentPostInternal (string social_post_id = "", string title = "", Func<IRestResponse, int> callbackFunction = null)
		{
			Hashtable data 		= new Hashtable();
			AddAppDetails(ref data);
			data.Add ("social_post_id", social_post_id);
			data.Add ("title", title);
			if (callbackFunction == null) Post("/social/post/comments", data, callBackDefault);
			else Post("/social/post/comments", data, callbackFunction);
		}
	}
}
