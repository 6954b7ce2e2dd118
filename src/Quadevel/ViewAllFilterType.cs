/*
 * Lists view-all filters; values are zero-based positions.
 */
namespace Quadevel
{
    public enum ViewAllFilterType
    {
        NewestAddition,
        LatestNews,
        MoviesOfTheWeek
    }
}
