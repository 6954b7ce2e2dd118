using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Quadevel.Tests
{
    /// <summary>
    /// Jobs 1-14 of JOBS.md: the screens, driven on the Device as a user does, against the news API
    /// replacement and its seed.
    /// </summary>
    public class ScreenTests : AppTest
    {
        const string News1 = "6620b0000000000000000001", News3 = "6620b0000000000000000003";
        const string Rain = "Heavy rain floods streets in Yangon";
        const string RainMm = "ရန်ကုန်တွင် မိုးသည်းထန်စွာ ရွာသွန်း";
        const string Leaders = "World leaders meet for climate talks";

        /// <summary>The text block of each row of the lists on screen, one trimmed line a view.</summary>
        static List<string> Rows(string screen)
        {
            List<string> rows = new List<string>();
            string[] lines = screen.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                Match row = Regex.Match(lines[i], @"^( *)row \d+\r?$");
                if (!row.Success) continue;
                StringBuilder block = new StringBuilder();
                for (int j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > row.Groups[1].Length; j++)
                    block.Append(lines[j].Trim()).Append('\n');
                rows.Add(block.ToString());
            }
            return rows;
        }

        /// <summary>The text of the first view named id in a row block (null when there is none).</summary>
        static string Field(string row, string id)
        {
            Match m = Regex.Match(row, "^" + Regex.Escape(id) + " \"(.*)\"\r?$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>The titles of the news rows on screen, sponsored rows left out.</summary>
        static List<string> Titles(string screen)
        {
            return Rows(screen).Where(r => !r.Contains("txtSponsor")).Select(r => Field(r, "title")).ToList();
        }

        /// <summary>Runs a command, then waits until the screen shows what the step is for; the
        /// reports (toasts, opened intents) printed after the command stay in the text.</summary>
        string Do(string command, Func<string, bool> until)
        {
            string first = device.Do(command);
            string reports = string.Concat(first.Split('\n').Skip(1).Where(l => l.Length > 0 && l[0] != ' ').Select(l => l + "\n"));
            return device.WaitFor(s => until(s + reports)) + reports;
        }

        /// <summary>A news record as the server holds it now, fetched through the data layer.</summary>
        static JObject ServerNews(string id)
        {
            int code;
            JObject news = PR_Resource.LoadData(Call(cb => PR_News.GetNewsInfo(id, cb)).Content, out code);
            Assert.Equal(200, code);
            return news;
        }

        int LikeColour()
        {
            return device.TopActivity.FindViewById<TextView>(ZalveBex.Resource.Id.txtNews_Like).CurrentTextColor;
        }

        // 1. Launch: signed out -> Login; a stored session -> Home; a first run (no font type saved)
        // resets the settings, so even a stored session ends at Login.
        [Theory]
        [InlineData(false, false, "Activity_Login")]
        [InlineData(true, false, "Activity_Main")]
        [InlineData(true, true, "Activity_Login")]
        public void Launch_OpensHomeOnlyForAKeptSession(bool signedIn, bool firstRun, string expected)
        {
            if (signedIn)
            {
                SignIn();
                device.Stop();
            }
            if (firstRun)
            {
                PR_Profile.FontType = null;
                PR_Profile.SaveFontType();
            }
            Assert.StartsWith(expected + " ", Launch());
            Assert.Equal(expected == "Activity_Main", PR_User.LoggedIn);
        }

        // 2. Sign in: a good pair is SignIn() itself (every screen test); a wrong pair and an empty
        // field keep the screen with a toast.
        [Theory]
        [InlineData("aung@example.com", "password2", "toast \"Wrong e-mail or password\"")]
        [InlineData("aung@example.com", "", "toast \"Please enter your e-mail and password\"")]
        public void SignIn_RefusedShowsAToastAndStays(string email, string password, string toast)
        {
            Launch();
            device.Do("type txtEmail " + email);
            device.Do("type txtPassword " + password);
            string screen = Do("tap btnSignIn", s => s.Contains("toast"));
            Assert.Contains(toast, screen);
            Assert.StartsWith("Activity_Login ", device.Do("show"));
            Assert.False(PR_User.LoggedIn);
        }

        // 3. Home: the tabs' lists, a row's texts, the sponsored row, the drawer header and its avatar.
        [Fact]
        public void Home_ListsTheTabsAndTheDrawerShowsTheUser()
        {
            string screen = SignIn();
            Assert.Contains("local_news \"Local\" *", screen);
            string row = Rows(screen)[0];
            Assert.Equal(Rain, Field(row, "title"));
            Assert.Matches("^နေ့စဉ်သတင်းဌာန \\(\\d+[a-z]+ ago\\)$", Field(row, "time"));
            Assert.Equal("120 views  2 likes  3 comments  0 shares ", Field(row, "status"));
            Assert.Equal(10, Titles(screen).Count);

            screen = Do("nav international_news", s => s.Contains("international_news \"International\" *") && s.Contains("row 0"));
            Assert.Equal(new[] { Leaders, "Markets rise across Asia" }, Titles(screen));
            Assert.StartsWith("Sponsored by ", Field(Rows(screen)[2], "txtSponsor"));

            screen = Do("nav popular_news", s => s.Contains("popular_news \"Popular\" *") && s.Contains("row 0"));
            Assert.Equal(new[] { RainMm, Leaders }, Titles(screen).Take(2));

            screen = device.Do("menu home");
            Assert.Contains("txtName \"Aung Aung\"", screen);
            Assert.Contains("txtEmail \"aung@example.com\"", screen);
            Assert.StartsWith("Activity_UserProfile ", device.Do("tap imgProfile"));
        }

        // 3. Home's paging: scroll adds page 2 after page 1; an empty page stops further requests.
        [Fact]
        public void Home_ScrollAddsTheNextPageUntilNoDataIsLeft()
        {
            SignIn();
            string screen = Do("scroll", s => Rows(s).Count > 11);
            Assert.Equal(new[] { "Hospital opens a new children's ward", "Ferry timetable changes on Monday", "Tea shop owners share their stories" },
                Titles(screen).Skip(10));
            int rows = Rows(device.Do("scroll")).Count;
            Assert.Equal(rows, Rows(device.Do("scroll")).Count);
            Assert.Equal(13, Titles(device.Do("show")).Count);
        }

        // 4. Sections: each drawer item opens its screen; each bottom tab lists its own news; home closes it.
        [Theory]
        [InlineData("music_event", "Activity_Music", "Music & Events", "allNews=Pop star announces a world tour|Open air concert this weekend",
            "celebrity=Pop star announces a world tour|Open air concert this weekend", "events=Open air concert this weekend")]
        [InlineData("game", "Activity_Games", "Games", "pcGames=Best settings for PC strategy games", "mobileGames=Mobile Legends beginner guide",
            "gameGuideNews=Mobile Legends beginner guide|Best settings for PC strategy games")]
        [InlineData("movie", "Activity_Movies", "Movies", "allNews=Local film wins an award|Blockbuster sequel breaks records",
            "internationalMovieNews=Blockbuster sequel breaks records", "localMovieNews=Local film wins an award")]
        [InlineData("travel", "Activity_Travels", "Travels", "localMovieNews=Weekend tour package to Bagan",
            "internationalMovieNews=Ten beaches to visit in Thailand", "packages=Weekend tour package to Bagan")]
        [InlineData("lifestyle", "Activity_Lifestyles", "Lifestyles", "lifestyles=Street food you must try|Five habits for a healthy heart",
            "food=Street food you must try", "health=Five habits for a healthy heart")]
        [InlineData("sport", "Activity_Sports", "Sports", "soccerNews=Football league starts on Saturday", "tennisNews=Tennis final goes to five sets",
            "boxingNews=Boxing champion keeps his belt")]
        [InlineData("technology", "Activity_Technologies", "Technologies", "allNews=New phones launched this month|Gadgets for a smarter home",
            "mobileGames=New phones launched this month", "gadgets=Gadgets for a smarter home")]
        [InlineData("seaman", "Activity_SeamanNews", "Seaman", "allNews=Shipping company opens a Yangon office|Crew positions open for deck officers",
            "companyInfo=Shipping company opens a Yangon office", "jobPosition=Crew positions open for deck officers")]
        [InlineData("horror", "Activity_HorrorNews", "Horror", "allNews=The haunted house on the hill|Ghost stories from old Bagan",
            "mostPopular=Ghost stories from old Bagan|The haunted house on the hill")]
        public void Sections_ListTheirNewsUnderEachTab(string item, string activity, string subtitle, params string[] tabs)
        {
            SignIn();
            device.Do("drawer");
            Do("nav " + item, s => s.StartsWith(activity + "  title \"QUADEVEL\"  subtitle \"" + subtitle + "\""));
            foreach (string tab in tabs)
            {
                string[] parts = tab.Split('=');
                string screen = Do("nav " + parts[0], s => Regex.IsMatch(s, "\n *" + parts[0] + " \"[^\"]*\" \\*") && s.Contains("row 0"));
                Assert.Equal(parts[1].Split('|'), Titles(screen));
            }
            Assert.StartsWith("Activity_Main ", device.Do("menu home"));
        }

        // 5. News details: full record, like/unlike (colour and server count), bookmark, share, link.
        [Fact]
        public void NewsDetails_ShowsTheRecordAndItsActionsReachTheServer()
        {
            SignIn();
            string screen = Do("tap row 0", s => s.Contains("Full story from our reporters."));
            Assert.Contains("txtNews_Title \"" + Rain + "\"", screen);
            Assert.Contains("txtNews_StatusLikes \"2 Likes\"", screen);
            Assert.Contains("txtNews_StatusComments \"3 Comments\"", screen);
            Assert.Contains("  layoutNews_CustomView\n    \"" + Rain + "\"\n    image <http://localhost:8080/images/news1-1.png>\n"
                + "    \"What happened: " + Rain + ".\"\n    \"More on this story\"\n    image <http://localhost:8080/images/news1-2.png>\n"
                + "    \"Reporters will follow the story.\"\n", screen);

            // The seed user likes news 1: red; a tap unlikes it, a second likes it again.
            Assert.Equal(Android.Graphics.Color.Red.ToArgb(), LikeColour());
            device.Do("tap btnNews_Like");
            Assert.Equal(Android.Graphics.Color.White.ToArgb(), LikeColour());
            Assert.Equal(1, (int)ServerNews(News1)["likes_count"]);
            device.Do("tap btnNews_Like");
            Assert.Equal(Android.Graphics.Color.Red.ToArgb(), LikeColour());
            Assert.Equal(2, (int)ServerNews(News1)["likes_count"]);

            Assert.Contains("btnNews_Save <ic_bookmarkborder_white>", screen);
            screen = Do("tap btnNews_Save", s => s.Contains("toast \"Success\""));
            Assert.Contains("btnNews_Save <ic_bookmark_white>", screen);

            device.Do("tap btnNews_Share");
            Assert.Equal(1, (int)ServerNews(News1)["shares_count"]);
            Assert.Contains("opened android.intent.action.VIEW https://www.yangon-daily.example/news-1", device.Do("tap txtNews_ReferenceLink"));
        }

        // 5. A sponsored row opens its details: no social bar, and a button that opens the deeplink.
        [Fact]
        public void NewsDetails_SponsoredRowOpensItsDeeplink()
        {
            string ad = Field(Rows(SignIn())[10], "title");
            string deeplink = ad == "Fast Mobile Data" ? "fast-data" : "golden-travel";
            string screen = Do("tap row 10", s => s.Contains("Tap the button to find out more."));
            Assert.Contains("txtNews_Title \"" + ad + "\"", screen);
            Assert.Contains("txtNews_Time \"Sponsored by ", screen);
            Assert.DoesNotContain("layoutNews_Social", screen);
            Assert.DoesNotContain("btnNews_Save", screen);
            Assert.Contains("opened android.intent.action.VIEW https://www.example.com/apps/" + deeplink, device.Do("tap \"Download\""));
        }

        // 6. Row actions: like (and unlike), share and comment from a row of Home's list.
        [Fact]
        public void RowActions_LikeShareAndCommentFromTheList()
        {
            SignIn();
            // The tapped row takes the new colour at once, whichever row was bound last.
            TextView firstLike = device.TopActivity.FindViewById<TextView>(ZalveBex.Resource.Id.txtLike);
            Assert.Equal(Android.Graphics.Color.Red.ToArgb(), firstLike.CurrentTextColor);
            device.TopActivity.FindViewById<ImageButton>(ZalveBex.Resource.Id.btnLike).PerformClick();
            Assert.Equal(Android.Graphics.Color.DarkSlateGray.ToArgb(), firstLike.CurrentTextColor);
            Do("show", s => s.Contains("toast \"Success\""));
            Assert.Contains("toast \"Success\"", Do("tap btnLike 2", s => s.Contains("toast")));
            Assert.Equal(1, (int)ServerNews(News3)["likes_count"]);
            Assert.True(PR_User.HasLiked(News3));
            device.Do("tap btnLike 2");
            Assert.Equal(0, (int)ServerNews(News3)["likes_count"]);
            Assert.False(PR_User.HasLiked(News3));

            device.Do("tap btnShare 2");
            Assert.Equal(1, (int)ServerNews(News3)["shares_count"]);

            string screen = device.Do("tap btnComment 2");
            Assert.StartsWith("Activity_Comments ", screen);
            Assert.Empty(Rows(screen));
        }

        // 7. Comments: the news item's comments, newest first; empty text -> toast; a post adds one.
        [Fact]
        public void Comments_ListsAndPostsAComment()
        {
            SignIn();
            string screen = Do("tap btnComment 0", s => s.Contains("row 2"));
            Assert.Equal(new[] { "The buses were late today.", "မိုးရေကြောင့် လမ်းများ ပိတ်နေသည်", "Stay safe everyone!" },
                Rows(screen).Select(r => Field(r, "txtComment")));

            Assert.Contains("toast \"You need to write something\"", device.Do("tap btnSubmit"));
            Assert.Equal(3, (int)ServerNews(News1)["comments_count"]);

            device.Do("type textInputMessage Good reporting");
            screen = Do("tap btnSubmit", s => s.Contains("\"Good reporting\"") && s.Contains("row 3"));
            Assert.Equal(4, Rows(screen).Count);
            Assert.Equal("Aung Aung", Field(Rows(screen)[0], "title"));
            Assert.Equal("Good reporting", Field(Rows(screen)[0], "txtComment"));
            Assert.Contains("textInputMessage \"\"", screen);
            Assert.Equal(4, (int)ServerNews(News1)["comments_count"]);
        }

        // 8. Search: Home's search opens the results; a new search replaces them; a Zawgyi query
        // is converted to Unicode before it is sent.
        [Fact]
        public void Search_ShowsReplacesAndConvertsZawgyi()
        {
            SignIn();
            string screen = Do("search yangon", s => s.StartsWith("Activity_SearchNews") && s.Contains("row 1"));
            Assert.Equal(new[] { Rain, "Shipping company opens a Yangon office" }, Titles(screen));
            device.Do("scroll");
            screen = Do("search Mandalay", s => !s.Contains("row 1"));
            Assert.Equal(new[] { "Mandalay book fair opens its doors" }, Titles(screen));
            screen = Do("search \u101B\u1014\u1039\u1000\u102F\u1014\u1039", s => !s.Contains("Mandalay"));
            Assert.Equal(new[] { RainMm }, Titles(screen));
            // A search after one that reached its end still pages; one with no results empties the list.
            Do("search a", s => s.Contains("row 9"));
            Assert.Equal(20, Titles(Do("scroll", s => s.Contains("row 19"))).Count);
            Assert.Empty(Rows(Do("search qqq", s => !s.Contains("row 0"))));
        }

        // 9. Subscriptions: the feed of subscribed types and categories; a tap toggles a subscription's tick.
        [Fact]
        public void Subscriptions_FeedAndTapsToggleTheTick()
        {
            SignIn();
            device.Do("drawer");
            Do("nav subscribed_news", s => s.StartsWith("Activity_SubscribedNews") && s.Contains("row 0"));
            Do("nav subscribedNews", s => s.Contains("row 0"));
            List<string> feed = Titles(Do("scroll", s => s.Contains("row 11")));
            Assert.Contains("Pop star announces a world tour", feed); // the music category
            Assert.Contains("Local film wins an award", feed);        // the local type, outside the news category
            Assert.DoesNotContain(Leaders, feed);

            List<string> types = Rows(Do("nav allNewsTypes", s => s.Contains("row 5")));
            Assert.Equal(new[] { false, true }, types.Take(2).Select(r => r.Contains("imgTick")));
            types = Rows(Do("tap row 0", s => s.Contains("toast")));
            Assert.Equal(new[] { true, true }, types.Take(2).Select(r => r.Contains("imgTick")));

            List<string> categories = Rows(Do("nav allCategories", s => s.Contains("row 33")));
            Assert.Equal("Music", Field(categories[19], "title"));
            Assert.Equal(new[] { 19 }, Enumerable.Range(0, categories.Count).Where(i => categories[i].Contains("btnTick")));
            categories = Rows(Do("tap row 19", s => s.Contains("toast")));
            Assert.DoesNotContain(categories, r => r.Contains("btnTick"));
        }

        // 10. Profile: the profile tab shows the user; the other tabs list liked and saved news.
        [Fact]
        public void Profile_ShowsUserLikedAndSavedNews()
        {
            SignIn();
            string screen = device.Do("menu profile_header_menu");
            Assert.StartsWith("Activity_UserProfile ", screen);
            Assert.Contains("  fragment_container\n    imgProfileAvatar", screen);
            Assert.Contains("    txtName \"Aung Aung\"\n    txtEmail \"aung@example.com\"\n", screen);
            Assert.Equal(new[] { Rain }, Titles(Do("nav liked_news", s => s.Contains("liked_news \"Liked\" *") && s.Contains("row 0"))));
            Assert.Equal(new[] { RainMm }, Titles(Do("nav saved_news", s => s.Contains("saved_news \"Saved\" *") && s.Contains("row 0"))));
        }

        // 11. Log out from the profile tab: cancel keeps the session; OK signs out to Login for good.
        [Fact]
        public void LogOut_CancelKeepsTheSessionOkSignsOut()
        {
            SignIn();
            device.Do("menu profile_header_menu");
            Assert.Contains("dialog \"Log out\" \"Do you want to log out?\" [OK] [CANCEL]", device.Do("tap btnLogOut"));
            string screen = device.Do("cancel");
            Assert.StartsWith("Activity_UserProfile ", screen);
            Assert.DoesNotContain("dialog", screen);
            Assert.True(PR_User.LoggedIn);

            device.Do("tap btnLogOut");
            screen = Do("ok", s => s.StartsWith("Activity_Login "));
            Assert.Contains("toast \"Logged out successfully!\"", screen + device.Do("show"));
            Assert.False(PR_User.LoggedIn);
            device.Stop();
            Assert.StartsWith("Activity_Login ", Launch());
        }

        // 12. Notifications: public, friends and my_feeds tabs; a tap opens the news item.
        [Fact]
        public void Notifications_TabsListActivityAndOpenTheNews()
        {
            SignIn();
            string screen = Do("menu menu_notifications", s => s.StartsWith("Activity_Notifications") && s.Contains("row 4"));
            Assert.Equal(new[] { "May Thu liked the following post.", "Aung Aung liked the following post.", "May Thu commented on the following post.",
                "Aung Aung shared the following post.", "May Thu liked the following post." }, Rows(screen).Select(r => Field(r, "title")));
            Assert.Equal(new[] { Leaders, Rain, Rain, Leaders, Rain }, Rows(screen).Select(r => Field(r, "description")));

            screen = Do("tap \"Friends\"", s => s.Contains("row 2") && !s.Contains("row 3"));
            Assert.All(Rows(screen), r => Assert.StartsWith("May Thu ", Field(r, "title")));
            screen = Do("tap \"My Feeds\"", s => s.Contains("row 1") && !s.Contains("row 2"));
            Assert.Equal(new[] { "Aung Aung liked the following post.", "Aung Aung shared the following post." }, Rows(screen).Select(r => Field(r, "title")));

            screen = Do("tap row 1", s => s.Contains("Full story from our reporters."));
            Assert.StartsWith("Activity_NewsDetails ", screen);
            Assert.Contains("txtNews_Title \"" + Leaders + "\"", screen);
        }

        // 13. Sample tab pager: three tabs labelled Hello over Fragment_Friends pages.
        [Fact]
        public void SampleTabPager_ShowsHelloTabsOverFriendPages()
        {
            Launch();
            string screen = device.Do("start MainActivity");
            Assert.StartsWith("MainActivity  title \"Sample Kitchen\"", screen);
            Assert.Contains("  tab_layout\n    \"Hello\"\n    \"Hello\"\n    \"Hello\"\n  pager\n    list\n", screen);
        }

        // 14. Old profile screen: name, e-mail and a log out that signs out to Login.
        [Fact]
        public void OldProfileScreen_ShowsUserAndLogsOut()
        {
            SignIn();
            string screen = device.Do("start Activity_UserProfile_Backup");
            Assert.StartsWith("Activity_UserProfile_Backup ", screen);
            Assert.Contains("  txtName \"Aung Aung\"\n  txtEmail \"aung@example.com\"\n", screen);
            Assert.Contains("dialog \"Log out\" \"Are you sure you want to log out?\" [OK] [CANCEL]", device.Do("tap btnLogout"));
            Do("ok", s => s.StartsWith("Activity_Login "));
            Assert.False(PR_User.LoggedIn);
        }
    }
}
