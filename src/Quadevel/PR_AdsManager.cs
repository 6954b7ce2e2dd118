/*
 * Keeps per-instance ad settings: a test flag, publisher and campaign identifiers, a tag
 * defaulting to "default", and a cached ad list.
 */
using System;
using Newtonsoft.Json.Linq;
using RestSharp;


namespace Quadevel
{
	public class PR_AdsManager
	{
		#region Public variables

		public bool bTest;
		public string publisherID = "";

		public string tag = "default";

		public string testDeviceID = "YOUR_TEST_DEVICE_ID";

		public string AdCampaignID = "";
		public string AdCampaignKey = "";

		/// <summary>
		/// Starts as an empty JArray rather than null.
		/// </summary>
		public JArray cachedAdsList = new JArray();

		public bool rewardBasedEventHandlersSet = false;

		#endregion

		#region Function
	
		void Start()
		{
	
		}

		#endregion

		#region Static Functions

		public static void GetNextCacheAds(Func<IRestResponse, int> callbackFunction = null)
		{
		}

		int callbackCachedAds(IRestResponse www)
		{

			return 0;
		}

		#endregion

	}
}
