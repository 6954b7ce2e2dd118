/*
 * Holds app-wide static settings: flags that choose between local and server hosts and between
 * demo and live partner values, plus fixed hosts and identifiers. GenericUserID creates a
 * 12-character random id on the first read that finds an empty id in PR_Profile, stores and saves
 * it there, and returns the stored value on later reads. Setting it also writes through to
 * PR_Profile and saves.
 */
using System;
using System.Linq;

namespace Quadevel
{
    public class PR_Config
    {
        /// <summary>
        /// When true, Host returns LocalHost instead of ServerHost.
        /// </summary>
        public static bool bLocalHost = false;
        /// <summary>
        /// Selects the demo branch in PartnerID, PartnerKey and EasyPointHost.
        /// </summary>
        public static bool bEasypointDemo = false;
        /// <summary>
        /// While false, PR_Connector writes request URLs and response status lines to the console.
        /// </summary>
        public static bool bReleaseVersion = false;
        public static bool bMyanmarMarket = true;

        public static string GenericUserID
        {
            get
            {
                // Only an empty string triggers generation; a null id is not equal to "" and is
                // returned as it is.
                if (PR_Profile.GenericUserId == "")
                {
                    // 34 characters: the 25 letters other than O and the digits 1 to 9, so O and 0
                    // never appear.
                    string _chars = "ABCDEFGHIJKLMNPQRSTUVWXYZ123456789";
                    var random = new Random();
                    // Repeat yields the alphabet 12 times and each copy gives one random
                    // character, so an id has 12 characters from 34^12 possible values.
                    string newId = new string(Enumerable.Repeat(_chars, 12).Select(s => s[random.Next(s.Length)]).ToArray());
                    // The id is stored before returning, so the next read takes the else branch
                    // and gets the same value.
                    PR_Profile.GenericUserId = newId;
                    PR_Profile.SaveGenericUserId();
                    return newId;
                }
                else {
                    return PR_Profile.GenericUserId;
                }
            }
            set
            {
                // There is no check on the value, so assigning "" makes the next read generate a
                // new id.
                PR_Profile.GenericUserId = value;
                PR_Profile.SaveGenericUserId();
            }
        }

        /// <summary>
        /// This is the prefix that PR_Connector.BuildURL puts, followed by "/", in front of
        /// relative paths.
        /// </summary>
        public static string Host
        {
            get {
                if (bLocalHost)
                    return LocalHost;
                else
                    return ServerHost;
            }
        }

        public static string PartnerID
        {
            get
            {
                if (bEasypointDemo)
                    return "YOUR_DEMO_PARTNER_ID";
                else
                    return "YOUR_PARTNER_ID";
            }
        }

        public static string PartnerKey
        {
            get
            {
                if (bEasypointDemo)
                    return "YOUR_DEMO_PARTNER_KEY";
                else
                    return "YOUR_PARTNER_KEY";
            }
        }

        public static string EasyPointHost
        {
            get
            {
                if (bEasypointDemo)
                    return "https://demo3.2c2p.com/eppartnerapi/partner.aspx";
                else
                    return "https://response.easypoints.asia/mm/partner/partner.aspx";
            }
        }

        public static string BundleID = "com.NorlaTor.Quadevel";
        private static string StoreType = "PlayStore";
        private static string LocalHost = "http://localhost:8080";
        private static string ServerHost = "http://api.musicservice.example";

        public static string CDNHost = "https://cdn.musicservice.example/albums";

        public static string CloudFrontOrigin = "s3.amazonaws.com/media.musicservice.example";
        public static string CloudFrontCache = "cache.musicservice.example";

        public static string SecretCode = "YOUR_SECRET_CODE";
        public static string FBAppID = "YOUR_FACEBOOK_APP_ID";
        private static string prefGenericUserId = "generics_user_id";
    }
}
