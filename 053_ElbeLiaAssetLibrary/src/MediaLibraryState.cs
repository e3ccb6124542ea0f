/*
 * Modes the media library can be in; Browse is the default.
 */
namespace ElbeLia.AssetLibrary
{
    internal enum MediaLibraryState
    {
        Browse,

        Replace,

        Insert,

        Use
    }
}
