/*
 * Facebook friend entry whose id and name are read from JSON after the base fields. Both start as
 * empty strings until SetData runs.
 */
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Quadevel
{
	public class PR_FacebookFriend : PR_Resource
	{
		public string id = "";
		public string name = "";

		public PR_FacebookFriend()
		{
		}

		public PR_FacebookFriend(JObject data) 
		{
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			base.SetData(data);

			id = PR_Utility.ParseString(data, "id", false);
			name = PR_Utility.ParseString(data, "name", false);
		}
	}
}
