/*
 * Sort orders: alphabetical in either direction, by date in either direction, or by popularity.
 */
namespace ElbeLia.TeamMedia
{
    public enum CompareModes
    {
        AtoZ,
        ZtoA,
        Newest,
        Oldest,
        Popularity
    }
}
