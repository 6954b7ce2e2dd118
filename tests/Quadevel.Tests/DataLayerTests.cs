/*
 * Exercises the app's data-layer calls the way the app makes them, against a running server. Each
 * call is started with a callback. The helpers One and List pass that start to the inherited Call,
 * parse the answer's content through the app's own PR_Resource readers, and assert the parsed
 * code. The tests then check models built from those answers, cache files in the ApplicationData
 * and Personal folders, settings reloaded through LoadSettings, text localisation and conversion,
 * device helpers whose effects are read back from device.Do("show"), and app-wide events. User and
 * profile state is static and shared, so tests that need a logged-in user call Authenticate
 * themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Quadevel;
using RestSharp;
using Xunit;
using ZalveBex;

namespace Quadevel.Tests
{
    /// <summary>
    /// Jobs 15-25 of JOBS.md: the calls the data layer offers, made as a caller makes them,
    /// against the news API replacement.
    /// </summary>
    public class DataLayerTests : AppTest
    {
        /// <summary>
        /// Fixed ids that the server's data must contain. The News ids name news posts. Aung is the
        /// account Authenticate logs in as, since posts created after it carry this user_id. May is
        /// the account matched by the Facebook id in the first test.
        /// </summary>
        internal const string News1 = "6620b0000000000000000001", News2 = "6620b0000000000000000002", News3 = "6620b0000000000000000003";
        internal const string Aung = "6620c0000000000000000001", May = "6620c0000000000000000002";

        /// <summary>The "message" object of a call's answer, as the app reads it; asserts the code.</summary>
        internal static JObject One(Action<Func<IRestResponse, int>> start, int expected = 200)
        {
            // The code comes from parsing the answer body, not from the HTTP status. Expectations
            // such as 401 or 404 are therefore checked against what the app itself reads.
            int code;
            // Call hands the start action a callback and gives back the response it received; only
            // its Content is used here.
            JObject message = PR_Resource.LoadData(Call(start).Content, out code);
            Assert.Equal(expected, code);
            return message;
        }

        /// <summary>The "message" array of a call's answer, as the app's lists read it.</summary>
        internal static JArray List(Action<Func<IRestResponse, int>> start)
        {
            int code;
            // Lists are expected to succeed, so the code is fixed at 200 with no override.
            JArray message = PR_Resource.LoadDataArray(Call(start).Content, out code);
            Assert.Equal(200, code);
            return message;
        }

        /// <summary>
        /// Polls up to 150 times, 100 ms apart, which is about 15 seconds, then asserts once more.
        /// A condition with side effects therefore runs up to 151 times.
        /// </summary>
        internal static void Until(Func<bool> condition, string what)
        {
            for (int i = 0; i < 150 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition(), what);
        }

        [Fact]
        public void Account_RegisterSocialGuestFindInfoBookmarkLogout()
        {
            // Registering must log the user in. After LoadSettings the registered email must still
            // be there, so the user is stored, not only held in memory.
            One(cb => PR_User.Register("Ko Ko", "koko", "koko@example.com", 30, "1994-01-01", "male", "", "", "secret", cb));
            Assert.True(PR_User.LoggedIn);
            PR_Profile.LoadSettings();
            Assert.Equal("koko@example.com", PR_User.User.email);

            // The Facebook id must resolve to May's account, and the global logged-in id switches
            // to it.
            One(cb => PR_User.AuthenticateWithFacebook("", 20, "100000000000002", "{}", cb));
            Assert.Equal(May, GlobalVariables.User.my_id);

            // A guest login replaces the current user; its role title must read "guest".
            One(cb => new PR_User().LoginAsGuestInternal(cb));
            Assert.Equal("guest", GlobalVariables.User.user_role.ParseString("title"));

            // Log in again after the guest session. Single fails unless the search for "thu" finds
            // exactly one user.
            Authenticate();
            JArray found = List(cb => PR_User.FindUser("thu", false, 0, 10, cb));
            Assert.Equal("May Thu", new PR_User((JObject)found.Single()).name);

            // After one call, the post must show as saved both through HasSaved and in the user's
            // saved_news_ids.
            One(cb => PR_User.SaveDeleteNewsPost(News3, cb));
            Assert.True(PR_User.HasSaved(News3));
            Assert.Contains(News3, PR_User.User.saved_news_ids.Values<string>());

            // With the stored user emptied, GetUserInfo must still fill PR_User.User with the
            // authenticated account.
            PR_Profile.User = "";
            One(cb => PR_User.GetUserInfo(cb));
            Assert.Equal("Aung Aung", PR_User.User.name);

            // Logout takes effect asynchronously. Until reloads settings on each poll until
            // LoggedIn is false. After that the stored user and email are empty, and GetUserInfo
            // parses a 401 code.
            PR_User.Logout();
            Until(() => { PR_Profile.LoadSettings(); return !PR_User.LoggedIn; }, "Logout's own handler empties the stored user");
            Assert.Equal("", PR_Profile.User);
            Assert.Equal("", GlobalVariables.User.email);
            One(cb => PR_User.GetUserInfo(cb), 401);
        }

        [Fact]
        public void Catalogue_ListsAndAdvertisements()
        {
            JArray types = List(cb => PR_NewsType.GetData(cb));
            // Single fails unless exactly one news type has the slug "local".
            PR_NewsType local = types.Select(j => new PR_NewsType((JObject)j)).Single(t => t.slug == "local");
            // Comparing a tuple lets one assertion check the id and the English title together.
            Assert.Equal(("58848df2000c6f9c2d00002b", "Local"), (local.my_id, local.title.ParseString("en")));

            PR_CategoryNews sports = List(cb => PR_CategoryNews.GetData(cb)).Select(j => new PR_CategoryNews((JObject)j)).Single(c => c.slug == "sports");
            Assert.Equal(3, sports.news_count);
            Assert.Equal(25, List(cb => PR_Tag.GetData(cb)).Count);
            // OrderBy makes the check independent of the order the server returns authors in.
            Assert.Equal(new[] { "Aye Chan", "Daily Desk" }, List(cb => PR_Author.GetData(cb)).Select(j => new PR_Author((JObject)j).title).OrderBy(t => t));
            Assert.Contains(List(cb => PR_NewsSite.GetData(cb)), j => new PR_NewsSite((JObject)j).website == "https://www.world-wire.example");
            Assert.Equal(7, List(cb => PR_PageType.GetData(cb)).Count);
            Assert.Equal(4, List(cb => PR_AdsPlacement.GetData(cb)).Count);
            // Exactly one advertisement is expected, and its placement is read from the nested
            // object.
            PR_Advertisement advertisement = new PR_Advertisement((JObject)List(cb => PR_Advertisement.GetData(cb)).Single());
            Assert.Equal(("golden-land-travel", "main-top"), (advertisement.slug, advertisement.ads_placement.ParseString("slug")));

            // Only the first entry is checked, so the order the server returns is part of the
            // assertion.
            PR_AnalyticsNews top = new PR_AnalyticsNews((JObject)List(cb => PR_AnalyticsNews.GetData(cb))[0]);
            Assert.Equal(News2, top.news_id);

            // Exactly one mobile ad is expected for the technology page. ConvertToNews turns it
            // into a news row flagged bIsAdvertisement, with its title, advertiser name and image
            // URL.
            JArray ads = List(cb => PR_MobileAdvertisement.GetAdvertisements(NewsUtility.GetPageTypeIDFromSlug("technology"), "updated_at", -1, 0, 10, cb));
            PR_MobileAdvertisement ad = new PR_MobileAdvertisement((JObject)ads.Single());
            PR_News row = ad.ConvertToNews();
            Assert.Equal(("Fast Mobile Data", "Mingalar Telecom", "http://localhost:8080/images/ad1.png", true), (row.title, row.author_name, row.image_url, row.bIsAdvertisement));

            // Asking for details counts as a view, so view_count reads 1 after this single call.
            JObject details = One(cb => PR_MobileAdvertisement.GetAdvertisementDetails(ad.my_id, cb));
            Assert.Equal(1, new PR_MobileAdvertisement(details).view_count);
        }

        [Fact]
        public void SocialPosts_AddUpdateListLikeShareCommentDelete()
        {
            Authenticate();
            // The post's id is taken from the created post in the answer; every later call here
            // uses it.
            string id = new PR_SocialPost(One(cb => PR_SocialPost.AddNewPost("Hello", "First post", "status", cb))).my_id;

            One(cb => PR_SocialPost.UpdatePost(id, "Hello again", "Edited", "status", cb));
            One(cb => PR_SocialPost.LikePost(id, true, cb));
            One(cb => PR_SocialPost.SharePost(id, "Hello again", cb));
            One(cb => PR_SocialPost.CommentPost(id, "Nice", cb));
            PR_SocialPost post = new PR_SocialPost(One(cb => PR_SocialPost.GetPostDetails(id, cb)));
            // One like, share and comment each raise their count to exactly 1. The update replaced
            // title and description, and user_id is the authenticated account.
            Assert.Equal(("Hello again", "Edited", Aung, 1, 1, 1), (post.title, post.description, post.user_id, post.likes_count, post.shares_count, post.comments_count));

            Assert.Contains(List(cb => PR_SocialPost.GetSocialPosts(new List<string> { Aung }, "", "status", "updated_at", -1, 0, 10, cb)), j => new PR_SocialPost((JObject)j).my_id == id);
            Assert.Contains(List(cb => PR_SocialPost.GetMyPosts("", "updated_at", -1, 0, 10, cb)), j => new PR_SocialPost((JObject)j).my_id == id);
            // Lowering the last argument from 10 to 1 must cut the answer to a single post.
            Assert.Single(List(cb => PR_SocialPost.GetMyPosts("", "updated_at", -1, 0, 1, cb)));

            One(cb => PR_SocialPost.DeletePost(id, cb));
            // Once deleted, the post's details parse with code 404.
            One(cb => PR_SocialPost.GetPostDetails(id, cb), 404);

            PR_Comment comment = new PR_Comment(One(cb => PR_Comment.UpdateComment(News1, "6620d0000000000000000001", "Stay dry!", cb)));
            Assert.Equal("Stay dry!", comment.comment);
        }

        [Fact]
        public void LocalCaches_SaveLoadCheckClearAppend()
        {
            // A fresh HOME has no ApplicationData folder (a phone has one); .NET names it only once it exists.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            // The URL serves only as the cache key; nothing is fetched from it.
            string url = "http://localhost:8080/news?page_index=0";

            // Before any save, the check is false and loading returns "" rather than failing.
            Assert.False(PR_CacheManager.HasDataExist(url));
            Assert.Equal("", PR_CacheManager.LoadDataFromFile(url));
            // Myanmar text in the payload checks that non-ASCII content survives the round trip.
            PR_CacheManager.SaveDataToFile(url, "[\"ရန်ကုန်\"]");
            Assert.True(PR_CacheManager.HasDataExist(url));
            Assert.Equal("[\"ရန်ကုန်\"]", PR_CacheManager.LoadDataFromFile(url));
            // The cache file is named from the URL through UrlShortener.Decode plus ".data",
            // inside ApplicationData.
            Assert.True(File.Exists(Path.Combine(appData, UrlShortener.Decode(url) + ".data")));
            PR_CacheManager.ClearData();
            // ClearData leaves engagements-caches.data empty rather than removing it.
            Assert.Equal("", File.ReadAllText(Path.Combine(appData, "engagements-caches.data")));
            string mp3 = Path.Combine(appData, UrlShortener.Decode(url) + ".mp3"), png = Path.Combine(appData, "avatar.png");
            // Two files are seeded: a 2000-byte .mp3 for the URL and a 10-byte .png. These check
            // that MP3 clean-up removes the first and leaves the second.
            File.WriteAllBytes(mp3, new byte[2000]);
            File.WriteAllBytes(png, new byte[10]);
            Assert.True(PR_CacheManager.DestroyCachedMP3(url));
            Assert.False(File.Exists(mp3));
            File.WriteAllBytes(mp3, new byte[2000]);
            Assert.True(PR_CacheManager.ClearCachedMP3());
            Assert.Equal((false, true), (File.Exists(mp3), File.Exists(png)));

            PR_OfflineCacheManager.SaveDataToFile(url, "{}");
            Assert.True(PR_OfflineCacheManager.HasDataExist(url));
            Assert.Equal("{}", PR_OfflineCacheManager.LoadDataFromFile(url));
            // Each append writes the value plus a comma on its own line in the Personal folder, so
            // two calls give "a," and "b,".
            PR_OfflineCacheManager.AddToOfflineCache("likes.data", "a");
            PR_OfflineCacheManager.AddToOfflineCache("likes.data", "b");
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Assert.Equal(new[] { "a,", "b," }, File.ReadAllLines(Path.Combine(personal, "likes.data")));
            // ClearData with a file name empties that file.
            PR_OfflineCacheManager.ClearData("likes.data");
            Assert.Equal("", File.ReadAllText(Path.Combine(personal, "likes.data")));

            Authenticate();
            PR_Profile.NeedSync = true;
            // With NeedSync set and a user logged in, sync is only required to finish without
            // throwing.
            PR_OfflineCacheManager.SyncAllOfflineCaches();
        }

        [Fact]
        public void Localisation_InitialiseAndGetTextByLanguageAndFont()
        {
            // Initialise selects English. GetText without a language then uses it, and an unknown
            // key comes back unchanged.
            Localisation.Initialise();
            Assert.Equal(ELanguage.English, Localisation.Language);
            Assert.Equal("Comment", Localisation.GetText("comment", ELanguage.English));
            Assert.Equal("Comment", Localisation.GetText("comment"));
            Assert.Equal("မွတ္ခ်က္", Localisation.GetText("comment", ELanguage.Unicode));
            PR_Profile.FontType = "Unicode";
            // With FontType set to Unicode, a Zawgyi request returns a different string than a
            // Unicode request does. Passing true as the third argument returns the same string as
            // the Unicode request.
            Assert.Equal("မှတ်ချက်", Localisation.GetText("comment", ELanguage.Zawgyi));
            Assert.Equal("မွတ္ခ်က္", Localisation.GetText("comment", ELanguage.Zawgyi, true));
            Assert.Equal("no_such_text", Localisation.GetText("no_such_text", ELanguage.English));
        }

        [Fact]
        public void MyanmarText_DetectConvertAndNativeTexts()
        {
            // The same word in two encodings. Detection must tell them apart, and each conversion
            // must produce exactly the other string.
            string unicode = "ပြည်တွင်း", zawgyi = "ျပည္တြင္း";
            Assert.Equal(PR_CodeConverter.MyanmarFontType.Zawgyi, PR_CodeConverter.DetectEncoding(zawgyi));
            Assert.Equal(PR_CodeConverter.MyanmarFontType.Unicode, PR_CodeConverter.DetectEncoding(unicode));
            Assert.Equal(unicode, PR_CodeConverter.ConvertZawgyiToUnicode(zawgyi));
            Assert.Equal(zawgyi, PR_CodeConverter.ConvertUnicodeToZawgyi(unicode));

            // After Launch, device.TopActivity supplies the Activity used to read string
            // resources.
            Launch();
            Android.App.Activity activity = device.TopActivity;
            string text = activity.GetString(ZalveBex.Resource.String.are_you_sure_to_logout);
            // Before FontType is set, GetTextForNative returns the resource converted to Zawgyi.
            // With FontType Unicode, GetTextForNativeJava returns it unchanged.
            Assert.Equal(PR_CodeConverter.ConvertUnicodeToZawgyi(text), Utilities.GetTextForNative(activity, ZalveBex.Resource.String.are_you_sure_to_logout));
            PR_Profile.FontType = "Unicode";
            Assert.Equal(text, Utilities.GetTextForNativeJava(activity, ZalveBex.Resource.String.are_you_sure_to_logout).ToString());
        }

        [Fact]
        public void Settings_SavesSurviveARestartAndGenericUserIdIsKept()
        {
            // Each setting is saved by its own call. TutorialShown is set without a save and reads
            // false after LoadSettings, so unsaved changes are dropped.
            PR_Profile.FontType = "Unicode";
            PR_Profile.SaveFontType();
            PR_Profile.Volume = 40;
            PR_Profile.SaveVolume();
            PR_Profile.AgreementAccepted = true;
            PR_Profile.SaveAgreementAccepted();
            PR_Profile.TutorialShown = true;
            string id = PR_Config.GenericUserID;

            PR_Profile.LoadSettings();
            Assert.Equal(("Unicode", 40, true, false), (PR_Profile.FontType, PR_Profile.Volume, PR_Profile.AgreementAccepted, PR_Profile.TutorialShown));
            // Twelve characters: capital letters without O and digits without 0. The id must read
            // the same on a second access.
            Assert.Matches("^[A-NP-Z1-9]{12}$", id);
            Assert.Equal(id, PR_Config.GenericUserID);

            // Reset followed by LoadSettings clears the agreement and yields a new id in the same
            // format.
            PR_Profile.Reset();
            PR_Profile.LoadSettings();
            Assert.False(PR_Profile.AgreementAccepted);
            Assert.Matches("^[A-NP-Z1-9]{12}$", PR_Config.GenericUserID);
            Assert.NotEqual(id, PR_Config.GenericUserID);
        }

        [Fact]
        public void DeviceHelpers_PlatformTextsIdsAndIntents()
        {
            Launch();
            Android.App.Activity activity = device.TopActivity;
            // Sets up telephony before the country, operator and roaming getters below are read.
            Utilities.InitialiseTelephonyService(activity);

            Assert.Equal("android", Utilities.GetPlatform());
            // Longer text keeps its first five characters plus "...": "Hello world" becomes
            // "Hello...", while "Hi" is unchanged.
            Assert.Equal(("Hello...", "Hi"), (Utilities.ShortenText("Hello world", 5), Utilities.ShortenText("Hi", 5)));
            Assert.False(Utilities.IsTabletDevice(activity));
            Assert.False(string.IsNullOrEmpty(Utilities.GetDeviceID()));
            Assert.Equal(PR_NativeWrapper.GetDeviceID(activity), Utilities.GetDeviceID());
            Assert.Equal(("mm", "Operator", false), (Utilities.GetNetworkCountryISO(), Utilities.NetworkOperatorName(), Utilities.IsRoaming()));
            Assert.Equal(("1.0", 1.0), (PR_NativeWrapper.GetCurAppVersion(activity), Utilities.GetCurAppBundleCode()));
            // An ImageView with no image yields a null bitmap.
            Assert.Null(Utilities.GetBitmapFromImageView(new Android.Widget.ImageView(activity)));

            Utilities.CallPhone(activity, "09123");
            Utilities.SendSMS(activity, "09123", "hi");
            Utilities.SendSMSDirect(activity, "09123", "hello");
            Utilities.ComposeEmail(activity, "a@example.com");
            Utilities.DownloadApplication("https://www.example.com/app", activity);
            // An empty URL throws, so only the first download opens a VIEW intent, as the Single
            // check at the end confirms.
            Assert.ThrowsAny<Exception>(() => Utilities.DownloadApplication("", activity));
            // The device records each opened intent, sent SMS and toast as a line of its screen
            // output, which the asserts below search.
            string screen = device.Do("show");
            Assert.Contains("opened android.intent.action.CALL tel:09123", screen);
            Assert.Contains("opened android.intent.action.VIEW sms:09123 sms_body=\"hi\"", screen);
            Assert.Contains("sms to 09123 \"hello\"", screen);
            Assert.Contains("toast \"Message Sent\"", screen);
            Assert.Contains("opened android.intent.action.VIEW mailto:a@example.com android.intent.extra.SUBJECT=\"Greetings\"", screen);
            Assert.Single(screen.Split('\n'), l => l.StartsWith("opened android.intent.action.VIEW https:"));
        }

        [Fact]
        public void AppEvents_ReachSubscribersAndRefreshReloadsOpenLists()
        {
            // Each subscriber appends what it receives to got. After they unsubscribe, the second
            // SMS must not arrive, so got holds exactly three entries in firing order.
            var got = new List<object>();
            Action<ViewAllFilterType> viewAll = v => got.Add(v);
            Action<string> sms = v => got.Add(v);
            Action<bool> share = v => got.Add(v);
            MessengingSystem.viewAllEvent += viewAll;
            MessengingSystem.smsReceivedEvent += sms;
            MessengingSystem.facebookShareEvent += share;
            MessengingSystem.FireViewAllEvent(default(ViewAllFilterType));
            MessengingSystem.FireSmsReceivedEvent("123456");
            MessengingSystem.FacebookShareEvent(true);
            MessengingSystem.viewAllEvent -= viewAll;
            MessengingSystem.smsReceivedEvent -= sms;
            MessengingSystem.facebookShareEvent -= share;
            MessengingSystem.FireSmsReceivedEvent("654321");
            Assert.Equal(new object[] { default(ViewAllFilterType), "123456", true }, got);

            Authenticate();
            Launch();
            // Waits until the news list shows a known headline before changing data on the server.
            device.WaitFor(s => s.Contains("Mandalay book fair opens its doors"));
            One(cb => PR_News.LikeNews(News3, cb));
            // The refresh runs on the UI thread. It must reload the open list, so the new like
            // count appears without navigating.
            device.TopActivity.RunOnUiThread(() => MessengingSystem.RefreshEvent(false));
            device.WaitFor(s => s.Contains("views  1 likes"));
        }

        [Fact]
        public void HttpConnector_VerbsBodyHeaderUploadDownloadAndConnectionCheck()
        {
            // These checks read the raw HTTP status, not the code parsed from the body.
            Assert.Equal(200, (int)Call(cb => PR_Resource.CheckInternetConnection(cb)).StatusCode);
            Assert.Equal(200, (int)Call(cb => PR_Connector.instance.HttpGet(PR_Config.Host + "/page_types", null, cb)).StatusCode);
            Assert.Equal(200, (int)Call(cb => PR_Connector.instance.HttpDelete(PR_Config.Host + "/check_connection", null, cb)).StatusCode);
            Assert.Equal(200, (int)Call(cb => PR_Connector.instance.HttpDeleteDirect(PR_Config.Host + "/check_connection", null, cb)).StatusCode);

            var form = new Hashtable { { "email", "may@example.com" }, { "password", "password2" } };
            // Logs in as May with form fields and keeps the returned access_token. The token is
            // then sent as a header on a direct post whose body is an anonymous object.
            string token = One(cb => PR_Connector.instance.HttpPost(PR_Config.Host + "/user/authenticate", form, cb)).ParseString("access_token");
            var header = new Hashtable { { "access_token", token } };
                        JObject may = One(cb => PR_Connector.instance.HttpPostDirect(PR_Config.Host + "/user/bookmark", null, new { news_id = News3 }, header, cb));
            Assert.Contains(News3, new PR_User(may).saved_news_ids.Values<string>());

            // Upload takes a path relative to the host, unlike the full URLs above.
            IRestResponse upload = Call(cb => PR_Connector.instance.UploadFile(JM_HttpType.POST, "/check_connection", "file", "a.txt", "text/plain", Encoding.UTF8.GetBytes("hi"), null, cb));
            Assert.Equal(HttpStatusCode.OK, upload.StatusCode);
            IRestResponse picture = Call(cb => PR_Connector.instance.DownloadProfilePicture(PR_Config.Host + "/images/avatar.png", cb));
            // The first four bytes must be the PNG signature, showing the raw image bytes come
            // back.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, picture.RawBytes.Take(4));
        }

        [Fact]
        public void FacebookProfile_WithoutTokenCallsBackWithNull()
        {
            bool called = false;
            IRestResponse got = new RestResponse();
            // The callback must already have run when LoadProfile returns, and it receives null.
            new FBProfile().LoadProfile("100000000000001", r => { called = true; got = r; return 0; });
            Assert.True(called);
            Assert.Null(got);
        }
    }
}
