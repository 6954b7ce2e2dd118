/*
 * Maps lowercase, hyphenated slugs to fixed ID strings for news types, tags, categories, page
 * types and ad placements. Each public static method is its own lookup table built from one
 * switch: the slug is compared with the case labels by exact, case-sensitive string equality and
 * the matching ID is returned. A slug with no case, including null, leaves the starting empty
 * string in place, so callers get "" rather than an exception. The same slug can appear in several
 * tables with different IDs, so the method chosen decides what a slug means.
 */
namespace ZalveBex
{
    public class NewsUtility
    {
        /// <summary>
        /// Resolves one of six news-type slugs; for example "blog" returns its ID, while "Blog" or
        /// "blogs" match no case and return "".
        /// </summary>
        public static string GetNewsTypeIDFromSlug(string slug)
        {
            // A switch on a null string matches none of these labels, so null input also returns
            // this empty value.
            string id = "";

            switch( slug ) {
                case "international":
					id = "58848dec000c6f9c2d00002a";
                    break;
                case "local":
                    id = "58848df2000c6f9c2d00002b";
                    break;

                case "blog":
					id = "5a00427df6f2e95780001249";
                    break;
                case "review":
                    id = "5a004284f6f2e9578000124a";
                    break;

                case "guide":
					id = "5a00459ef6f2e9578000125c";
                    break;
                // This "food" is independent of the "food" cases in GetTagIDFromSlug and
                // GetCategoryIDFromSlug; each table returns its own ID.
                case "food":
					id = "5a0045a4f6f2e9578000125d";
                    break;
            }

            return id;
        }
        /// <summary>
        /// Resolves tag slugs; the group comments below (Game, Movie, Technology, Sport, Seaman)
        /// only arrange the cases, which all share one switch and one empty default.
        /// </summary>
        public static string GetTagIDFromSlug(string slug)
        {
            string id = "";

            switch (slug)
            {
                case "tour-package":
                    id = "5a055da0f6f2e934dc00605b";
                    break;
                // "guide" is also a news-type slug in GetNewsTypeIDFromSlug, where it maps to a
                // different ID.
                case "guide":
                    id = "5a055dcdf6f2e934dc00605d";
                    break;
                case "beach":
                    id = "5a0557aef6f2e934dc006054";
                    break;
                case "mountain":
                    id = "5a0557b9f6f2e934dc006055";
                    break;
                case "food":
                    id = "5a0585f6f6f2e934dc006068";
                    break;
                case "health":
                    id = "5a0bd2adf6f2e94794007932";
                    break;
                case "nightlife":
                    id = "5a0bd2c7f6f2e94794007933";
                    break;
                case "fashion":
                    id = "5a0bd2caf6f2e94794007934";
                    break;
                case "wedding":
                    id = "5a0bd2cef6f2e94794007935";
                    break;
                case "pagoda":
                    id = "5a0557bdf6f2e934dc006056";
                    break;
                case "world-wonder":
                    id = "5a0557c7f6f2e934dc006057";
                    break;

                //Game 
                case "mobile-legends":
                    id = "5a014366f6f2e9392c003177";
                    break;
                case "heroes-evolved":
                    id = "5a01436ff6f2e9392c003178";
                    break;
                case "dota-2":
                    id = "5a014378f6f2e9392c003179";
                    break;

                //Movie
                case "interview":
					id = "5a02bb6df6f2e92494002d79";
                    break;

                //Technology
                case "camera":
                    id = "5a03c81ef6f2e9418c006e15";
                    break;
                case "gadgets":
                    id = "5a03cf15f6f2e9418c006e1e";
                    break;
                case "mobile-phones":
                    id = "5a03ce8af6f2e9418c006e1d";
                    break;
                case "pc-hardware":
                    id = "5a03cf1ff6f2e9418c006e1f";
                    break;

                //Sport
                case "football":
                    id = "5a0bef23f6f2e91420001f82";
                    break;
                case "tennis":
                    id = "5a0be067f6f2e94794007937";
                    break;
                case "basketball":
                    id = "5a0bef36f6f2e91420001f86";
                    break;
                case "boxing":
                    id = "5a0be06bf6f2e94794007938";
                    break;


                //Seaman
                case "company-info":
					id = "5a2b53be0d9ec35201070285";
                    break;
                case "job":
					id = "5a2b53c90d9ec351fe6eb0b1";
                    break;
            }

            return id;
        }
        /// <summary>
        /// Resolves category slugs; each label matches only its exact text, so a caller must pass
        /// the slug spelled exactly as written here.
        /// </summary>
        public static string GetCategoryIDFromSlug(string slug)
        {
            string id = "";

            switch (slug)
            {
                case "accidents":
                    id = "5884898a000c6f7419000029";
                    break;
                case "adults":
                    id = "58848a56000c6f8c0a000029";
                    break;
                case "anime":
                    id = "58848a56000c6f8c0a000029";
                    break;
                case "beauty":
                    id = "588489c1000c6f741900002b";
                    break;
                case "business":
                    id = "588489cb000c6fd42d00002a";
                    break;
                case "celebrity":
                    id = "58848a1b000c6fd42d00002b";
                    break;
                case "comic":
                    id = "58848daa000c6fd42d000031";
                    break;
                case "crime":
                    id = "58848a25000c6f741900002d";
                    break;
                case "education":
                    id = "58848a2b000c6f741900002e";
                    break;
                case "esports":
                    id = "5884dbc8a2759f8b2d3c9869";
                    break;
                case "event":
                    id = "5a027e43f6f2e92028006156";
                    break;
                case "food":
                    id = "58848a3f000c6f741900002f";
                    break;
                case "goverment":
                    id = "58848a6b000c6f8c0a00002b";
                    break;
                case "guides":
                    id = "5a004594f6f2e9578000125b";
                    break;
                case "health":
                    id = "588489ad000c6f741900002a";
                    break;
                case "horoscope":
                    id = "588489a4000c6fd42d000029";
                    break;
                case "lifestyle":
                    id = "5a004571f6f2e95780001258";
                    break;
                case "misc":
                    id = "58848ad5000c6fd42d000030";
                    break;
                case "mobile-games":
                    id = "58848a5f000c6f8c0a00002a";
                    break;
                case "movies":
                    id = "5a004581f6f2e9578000125a";
                    break;
                case "music":
                    id = "5a00457bf6f2e95780001259";
                    break;
                case "natural-disasters":
                    id = "58848a85000c6fd42d00002c";
                    break;
                case "pc-console-games":
                    id = "58848a92000c6fd42d00002d";
                    break;
                case "political":
                    id = "5884cbdc000c6fd42f00002b";
                    break;
                case "short-comics":
                    id = "58848a08000c6f741900002c";
                    break;
                case "sports":
                    id = "58848aa5000c6fd42d00002e";
                    break;
                case "technology":
                    id = "58848aae000c6fd42d00002f";
                    break;
                case "telecommunications":
                    id = "58848ac2000c6f9c2d000029";
                    break;
                case "travel-and-tours":
                    id = "58848ab8000c6f1013000029";
                    break;
                case "wars":
                    id = "58848acc000c6f101300002a";
                    break;

                //Latest news
                case "news":
                    id = "5a1bee96f6f2e937ec007810";
                    break;

                // Case labels in one switch must be distinct, so adding a slug that already
                // appears in this method will not compile; the order of cases has no effect on the
                // result.
                case "protest":
					id = "5a20dadcf6f2e951e8002598";
                    break;
				case "religion":
					id = "5a20dad1f6f2e951e8002597";
                    break;

				case "seaman":
					id = "5a2b53920d9ec3302152c7d5";
                    break;
				case "horror":
					id = "5a2f6c6f0d9ec36479473405";
                    break;

			}

            return id;
        }
        /// <summary>
        /// Resolves the seven page-type slugs, which are singular; "games" or "sports" match
        /// nothing here and return "", even though "sports" is a valid slug in
        /// GetCategoryIDFromSlug.
        /// </summary>
        public static string GetPageTypeIDFromSlug(string slug)
		{
			string id = "";

            switch (slug)
            {
                case "main":
					id = "5a1fa85ff6f2e921f0000b68";
                    break;
                case "game":
                    id = "5a1fa94ff6f2e921f0000b69";
                    break;
                case "movie":
                    id = "5a1fa953f6f2e921f0000b6a";
                    break;
                case "travel":
                    id = "5a1fa95df6f2e921f0000b6b";
                    break;
                case "lifestyle":
                    id = "5a1fa961f6f2e921f0000b6c";
                    break;
                case "sport":
                    id = "5a1fa965f6f2e921f0000b6d";
                    break;
                case "technology":
                    id = "5a1fa96cf6f2e921f0000b6e";
                    break;
            }

		    return id;
		}
		/// <summary>
		/// Resolves four ad-placement slugs; an unknown placement yields "", which the caller
		/// receives instead of an error.
		/// </summary>
		public static string GetAdsReplacementIDFromSlug(string slug)
		{
			string id = "";

			switch (slug)
			{
				case "main-top":
					id = "5a1fa85ff6f2e921f0000b68";
					break;
				case "left-bar-ads":
					id = "5a1fbe06f6f2e921f0000b73";
					break;
				case "right-bar-ads":
					id = "5a1fbe0df6f2e921f0000b74";
					break;
				case "center-ads":
					id = "5a1fbe14f6f2e921f0000b75";
					break;
            }

			return id;
		}

    }
}
