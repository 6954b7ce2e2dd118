/*
 * Comment resource for news items. It parses comment fields from JSON, converting Zawgyi-encoded
 * text to Unicode, and wraps three calls on the news comment endpoints. Each static method creates
 * a temporary instance and forwards to the matching Internal method. That method adds the app
 * details plus its own parameters, then sends a POST to create or update, or a GET to list.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_Comment : PR_Resource
	{
		public string news_id;
		public string user_id;
		public string name;
		public string comment;
		public int likes_count;

		/// <summary>
		/// The poster's details are kept as raw nested JSON.
		/// </summary>
		public JObject user_info;

		public PR_Comment()
		{
		}

		public PR_Comment(JObject data) 
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			news_id = PR_Utility.ParseString(data, "news_id", false);
			user_id = PR_Utility.ParseString(data, "user_id", false);
			name = PR_Utility.ParseString(data, "name", false);
			comment = PR_Utility.ParseString(data, "comment", false);
			likes_count = PR_Utility.ParseInt(data, "likes_count");

			user_info = PR_Utility.ParseHashtable(data, "user_info");

			// Only the comment text is checked. When it is detected as Zawgyi, it is replaced by
			// its Unicode conversion, while name and the other fields keep whatever encoding they
			// arrived in.
			if (PR_CodeConverter.DetectEncoding(comment) == PR_CodeConverter.MyanmarFontType.Zawgyi) {
				comment = PR_CodeConverter.ConvertZawgyiToUnicode (comment);
			}
		}




		public static void CreateNewComment(string news_id, string comment, Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_Comment comment_obj = new PR_Comment ();
			comment_obj.CreateNewCommentInternal (news_id, comment, callbackFunction);
		}

		public static void UpdateComment(string news_id, string comment_id, string comment, Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_Comment comment_obj = new PR_Comment ();
			comment_obj.UpdateCommentInternal (news_id, comment_id, comment, callbackFunction);
		}

		/// <summary>
		/// By default this asks for page_index 0 with ten comments, ordered by updated_at with
		/// order -1. For example, page_index 2 with count_per_page 10 sends those two numbers
		/// unchanged, leaving the paging itself to the server.
		/// </summary>
		public static void GetComments(string news_id, string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<RestSharp.IRestResponse, int> callbackFunction = null) {
			PR_Comment comment_obj = new PR_Comment ();
			comment_obj.GetCommentsInternal (news_id, order_by, order, page_index, count_per_page, callbackFunction);
		}

		public void CreateNewCommentInternal(string news_id, string comment, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);
			// Outgoing comment text is sent as given, with no encoding conversion, unlike the
			// parsing in SetData.
			paramHashtable.Add("news_id", news_id);
			paramHashtable.Add("comment", comment);

			if (callbackFunction != null)
			{
				Post("/news/comments", paramHashtable, callbackFunction);
			}
			else
			{
				Post("/news/comments", paramHashtable, callBackDefault);
			}
		}

		public void UpdateCommentInternal(string news_id, string comment_id, string comment, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);
			paramHashtable.Add("news_id", news_id);
			// An update sends news_id and comment_id together with the new text to a separate
			// update endpoint, using POST like creation.
			paramHashtable.Add("comment_id", comment_id);
			paramHashtable.Add("comment", comment);

			if (callbackFunction != null)
			{
				Post("/news/comment/update", paramHashtable, callbackFunction);
			}
			else
			{
				Post("/news/comment/update", paramHashtable, callBackDefault);
			}
		}

		public void GetCommentsInternal(string news_id, string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			Hashtable paramHashtable = new Hashtable();
			AddAppDetails(ref paramHashtable);
			paramHashtable.Add("news_id", news_id);
			paramHashtable.Add("order_by", order_by);
			paramHashtable.Add("order", order);
			paramHashtable.Add("page_index", page_index);
			paramHashtable.Add("count_per_page", count_per_page);

			if (callbackFunction != null)
			{
				Get("/news/comments", paramHashtable, callbackFunction);
			}
			else
			{
				Get("/news/comments", paramHashtable, callBackDefault);
			}
		}
	}
}
