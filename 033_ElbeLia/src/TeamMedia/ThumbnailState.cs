/*
 * Thumbnail states: empty private, empty shared, or not empty.
 */
namespace ElbeLia.TeamMedia
{
    public enum ThumbnailState
    {
        EmptyPrivate,
        EmptyShared,
        NotEmpty
    }
}
