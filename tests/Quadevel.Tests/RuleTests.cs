/*
 * These tests check the data layer and app rules directly, with one paging test driving the
 * running app. They cover how server answers are parsed into objects or arrays with their codes,
 * and how the stored user's like, save and subscription tables follow each answer. They also cover
 * slug lookups, search text handling, Zawgyi and Unicode conversion, what Logout and Reset keep,
 * and list paging. Most tests call Authenticate first, so the seed user's tables are in place
 * before calls go through One or List. PR_Profile is shared state, so a test saves settings, then
 * calls Logout or Reset, then calls LoadSettings to see what survived.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Quadevel;
using Xunit;
using ZalveBex;
using static Quadevel.Tests.DataLayerTests;

namespace Quadevel.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on.
    /// </summary>
    public class RuleTests : AppTest
    {
        /// <summary>
        /// An object message gives its key count through LoadData and LoadJData. An array message
        /// gives its length only on 200: a 401 with one element yields 0. A missing code or a
        /// non-JSON body yields -1 and nothing.
        /// </summary>
        [Theory]
        [InlineData("{\"code\":200,\"message\":{\"name\":\"A\"}}", 200, 1, 0)]
        [InlineData("{\"code\":403,\"message\":{\"name\":\"A\"}}", 403, 1, 0)]
        [InlineData("{\"code\":200,\"message\":[{\"a\":1},{\"a\":2}]}", 200, 0, 2)]
        [InlineData("{\"code\":401,\"message\":[{\"a\":1}]}", 401, 0, 0)]
        [InlineData("{\"message\":{\"name\":\"A\"}}", -1, 0, 0)]
        [InlineData("<html>Bad gateway</html>", -1, 0, 0)]
        public void LoadData_GivesTheMessageAndCode_ArraysOnlyOn200(string content, int code, int objectKeys, int arrayCount)
        {
            // All four loaders read the same content, so their codes must agree; comparing them as
            // one array shows which loader differs.
            int c1, c2, c3, c4;
            Assert.Equal(objectKeys, PR_Resource.LoadData(content, out c1).Count);
            Assert.Equal(objectKeys, PR_Resource.LoadJData(content, out c2).Count);
            Assert.Equal(arrayCount, PR_Resource.LoadDataArray(content, out c3).Count);
            Assert.Equal(arrayCount, PR_Resource.LoadJDataArray(content, out c4).Count);
            Assert.Equal(new[] { code, code, code, code }, new[] { c1, c2, c3, c4 });
        }

        [Fact]
        public void UserTables_FollowEveryAnswerThatChangesTheUser()
        {
            // Signed out, HasSaved(null) is false.
            Assert.False(PR_User.HasSaved(null));
            Authenticate();
            // The seed user starts out liking News1, saving News2, subscribed to the local type
            // and the music category, and neither liking nor saving News3.
            Assert.True(PR_User.HasLiked(News1) && PR_User.HasSaved(News2));
            Assert.True(PR_User.HasSubscribedToNewsType(NewsUtility.GetNewsTypeIDFromSlug("local")));
            Assert.True(PR_User.HasSubscribedToCategory(NewsUtility.GetCategoryIDFromSlug("music")));
            Assert.False(PR_User.HasLiked(News3) || PR_User.HasSaved(News3));

            // Each answer toggles a table: News1 is unliked, News3 is liked, News2 is unsaved, and
            // subscribing again to music removes it.
            One(cb => PR_News.UnLikeNews(News1, cb));
            One(cb => PR_News.LikeNews(News3, cb));
            One(cb => PR_User.SaveDeleteNewsPost(News2, cb));
            One(cb => PR_News.SubscribeToNewsType(NewsUtility.GetNewsTypeIDFromSlug("blog"), cb));
            One(cb => PR_News.SubscribeToCategory(NewsUtility.GetCategoryIDFromSlug("music"), cb));
            Assert.False(PR_User.HasLiked(News1) || PR_User.HasSaved(News2) || PR_User.HasSubscribedToCategory(NewsUtility.GetCategoryIDFromSlug("music")));
            Assert.True(PR_User.HasLiked(News3) && PR_User.HasSubscribedToNewsType(NewsUtility.GetNewsTypeIDFromSlug("blog")));
            // LoadSettings and a PR_User rebuilt from the stored JSON show the change was written
            // to the stored user.
            PR_Profile.LoadSettings();
            Assert.True(new PR_User(PR_Profile.User.toJObject()).likesTable.Contains(News3));
        }

        [Fact]
        public void UserAnswers_FailuresKeepTheStoredUserAndStillCallBack()
        {
            // A 401 sign-in and a 409 duplicate registration both leave the user signed out.
            One(cb => PR_User.Authenticate("aung@example.com", "wrong", cb), 401);
            Assert.False(PR_User.LoggedIn);
            One(cb => PR_User.Register("Aung", "aung2", "aung@example.com", 30, "", "", "", "", "x", cb), 409);
            Assert.False(PR_User.LoggedIn);

            Authenticate();
            // The stored user is kept here so the 404 answers for an id the server lacks can be
            // shown to leave it unchanged.
            string stored = PR_Profile.User;
            One(cb => PR_News.LikeNews("000000000000000000000000", cb), 404);
            One(cb => PR_User.SaveDeleteNewsPost("000000000000000000000000", cb), 404);
            Assert.Equal(stored, PR_Profile.User);
            // The like table held in memory is also untouched.
            Assert.True(PR_User.HasLiked(News1));
        }

        [Fact]
        public void Slugs_NameTheRecordsTheServerListsAndNothingElse()
        {
            // "anime" and "adults" give the same id. A wrongly cased slug gives "", and so does
            // null.
            Assert.Equal(NewsUtility.GetCategoryIDFromSlug("anime"), NewsUtility.GetCategoryIDFromSlug("adults"));
            Assert.Equal("", NewsUtility.GetCategoryIDFromSlug("Sports"));
            Assert.Equal("", NewsUtility.GetTagIDFromSlug(null));
            // Each record a list endpoint returns must map its own slug back to its own id, for
            // all five kinds.
            foreach (JObject j in List(cb => PR_CategoryNews.GetData(cb)))
                Assert.Equal(new PR_CategoryNews(j).my_id, NewsUtility.GetCategoryIDFromSlug(new PR_CategoryNews(j).slug));
            foreach (JObject j in List(cb => PR_Tag.GetData(cb)))
                Assert.Equal(new PR_Tag(j).my_id, NewsUtility.GetTagIDFromSlug(new PR_Tag(j).slug));
            foreach (JObject j in List(cb => PR_NewsType.GetData(cb)))
                Assert.Equal(new PR_NewsType(j).my_id, NewsUtility.GetNewsTypeIDFromSlug(new PR_NewsType(j).slug));
            foreach (JObject j in List(cb => PR_PageType.GetData(cb)))
                Assert.Equal(new PR_PageType(j).my_id, NewsUtility.GetPageTypeIDFromSlug(new PR_PageType(j).slug));
            foreach (JObject j in List(cb => PR_AdsPlacement.GetData(cb)))
                Assert.Equal(new PR_AdsPlacement(j).my_id, NewsUtility.GetAdsReplacementIDFromSlug(new PR_AdsPlacement(j).slug));
        }

        [Fact]
        public void Connector_SendsNullAsNotGivenStripsZeroWidthSpacesAndKeepsMyanmar()
        {
            // Null filters send no filter, so the first page comes back full with 10 items.
            Assert.Equal(10, List(cb => PR_News.GetNews(null, null, null, "posted_at", -1, 0, 10, cb)).Count);
            // The zero-width space is stripped from the query, so "Mandalay book" matches exactly
            // one title.
            JArray found = List(cb => PR_News.SearchNews("Mandalay\u200B book", "posted_at", -1, 0, 10, cb));
            Assert.Equal("Mandalay book fair opens its doors", new PR_News((JObject)found.Single()).title);
            // A Myanmar query is matched as sent and finds News2.
            found = List(cb => PR_News.SearchNews("ရန်ကုန်", "posted_at", -1, 0, 10, cb));
            Assert.Equal(News2, new PR_News((JObject)found.Single()).my_id);
            Assert.Equal(2, List(cb => PR_SocialPost.GetSocialPosts(new System.Collections.Generic.List<string> { Aung }, "", "", "updated_at", -1, 0, 10, cb)).Count);
        }

        [Theory]
        [InlineData("မင်္ဂလာပါ", "မဂၤလာပါ")]
        [InlineData("ကျေးဇူးတင်ပါတယ်", "ေက်းဇူးတင္ပါတယ္")]
        [InlineData("ကျေးဇူးပါ", "ေက်းဇူးပါ")]
        [InlineData("မြန်မာ", "ျမန္မာ")]
        [InlineData("ကြည့်", "ၾကည့္")]
        [InlineData("နိုင်ငံ", "ႏိုင္ငံ")]
        [InlineData("ဗုဒ္ဓ", "ဗုဒၶ")]
        [InlineData("ရှင်", "ရွင္")]
        [InlineData("Hello 123", "Hello 123")]
        public void Zawgyi_ConvertsBothWaysAndIsDetected(string unicode, string zawgyi)
        {
            // Conversion is checked in both directions. The last row has no Myanmar text, so both
            // sides are equal.
            Assert.Equal(unicode, PR_CodeConverter.ConvertZawgyiToUnicode(zawgyi));
            Assert.Equal(zawgyi, PR_CodeConverter.ConvertUnicodeToZawgyi(unicode));
            Assert.Equal(PR_CodeConverter.MyanmarFontType.Unicode, PR_CodeConverter.DetectEncoding(unicode));
            // Zawgyi detection is only checked where the two forms differ, because plain Latin
            // text is detected as Unicode.
            if (zawgyi != unicode)
                Assert.Equal(PR_CodeConverter.MyanmarFontType.Zawgyi, PR_CodeConverter.DetectEncoding(zawgyi));
        }

        [Fact]
        public void Zawgyi_CommentsArriveAsUnicode()
        {
            Authenticate();
            // A comment posted in Zawgyi is read back in Unicode; News3 starts with no comments,
            // so Single holds.
            One(cb => PR_Comment.CreateNewComment(News3, "ေက်းဇူးတင္ပါတယ္", cb));
            JArray comments = List(cb => PR_Comment.GetComments(News3, "created_at", -1, 0, 10, cb));
            Assert.Equal("ကျေးဇူးတင်ပါတယ်", new PR_Comment((JObject)comments.Single()).comment);
        }

        [Fact]
        public void Settings_ResetClearsAllLogoutOnlyTheSession()
        {
            Authenticate();
            PR_Profile.FontType = "Unicode";
            PR_Profile.SaveFontType();
            PR_Profile.Volume = 40;
            PR_Profile.SaveVolume();
            PR_Profile.TutorialShown = true;
            PR_Profile.SaveTutorialShown();
            PR_Profile.EnableLocalReminder = false;
            PR_Profile.SaveEnableLocalReminder();

            // After Logout and a reload, the session and token are empty while all four saved
            // settings keep their values.
            PR_Profile.Logout();
            PR_Profile.LoadSettings();
            Assert.False(PR_User.LoggedIn);
            Assert.Equal(("", "", "Unicode", 40, false, true), (PR_Profile.User, PR_Profile.AccessToken, PR_Profile.FontType, PR_Profile.Volume, PR_Profile.TutorialShown, PR_Profile.EnableLocalReminder));

            PR_Profile.EnableLocalReminder = false;
            PR_Profile.SaveEnableLocalReminder();
            // Reset clears everything: font type becomes "", volume 100, and the reminder returns
            // to true even though false was just saved.
            PR_Profile.Reset();
            PR_Profile.LoadSettings();
            Assert.Equal(("", 100, true), (PR_Profile.FontType, PR_Profile.Volume, PR_Profile.EnableLocalReminder));
        }

        [Fact]
        public void Paging_StopsAtAnEmptyPageAndRefreshStartsAgain()
        {
            Authenticate();
            Launch();
            // Waiting for a known title and for the ads keeps the list from changing during the
            // scrolls.
            string screen = device.WaitFor(s => s.Contains("Mandalay book fair opens its doors"));
            Until(() => GlobalVariables.mobileAdvertisements.Count > 0, "ads arrive");
            for (int i = 0; i < 3; i++)
                screen = device.Do("scroll");
            int rows = Rows(screen);
            Assert.Contains("Tea shop owners share their stories", screen);
            // The last title appearing once shows no page was added twice. The next scroll leaves
            // the row count unchanged, so an empty page stopped paging.
            Assert.Single(Regex.Matches(screen, "Tea shop owners share their stories"));
            Assert.Equal(rows, Rows(device.Do("scroll")));

            // The refresh runs on the UI thread. The list returns to its first page, so the last
            // title disappears and a scroll loads more again.
            device.TopActivity.RunOnUiThread(() => MessengingSystem.RefreshEvent(false));
            screen = device.WaitFor(s => !s.Contains("Tea shop owners share their stories"));
            Assert.True(Rows(screen) < rows);
            Assert.True(Rows(device.Do("scroll")) > Rows(screen));
        }

        static int Rows(string screen)
        {
            // Counts lines that hold only indentation and "row N". Multiline makes ^ and $ match
            // per line, and \s+ requires at least one leading space, so unindented lines do not
            // count.
            return Regex.Matches(screen, @"^\s+row \d+\s*$", RegexOptions.Multiline).Count;
        }
    }
}
