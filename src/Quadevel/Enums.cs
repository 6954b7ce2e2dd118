/*
 * Declares plain enumerations for language and font choice, news categories, icon names, HTTP
 * verbs and navigation sections; none sets values, so integers are zero-based positions.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace Quadevel
{
    public enum ELanguage
    {
        English, Zawgyi, Unicode, None
    }

    public enum CategoryType
    {
        LatestNews
    , Manufacturing
    , IT
    , Resources
    , Service
    , Distribution
    , Food
    , Chemistry
    , Media
    , Estate
    , Primary
    , Transportation
    , Finance
    }

    public enum IconType
    {
        icon_ooredoo_1000
    ,icon_ooredoo_3000
    ,icon_ooredoo_5000
    ,icon_ooredoo_10000
    }

    /// <summary>
    /// Member names spell the verbs exactly, so ToString() yields GET, POST, PUT or DELETE.
    /// </summary>
    public enum JM_HttpType
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    public enum NavigationItemType
    {
        MusicEvents, Games, Movies, Travels, Lifestyles, Sports, Technologies,Seaman,Horror, SubscribedNews
    }
}
