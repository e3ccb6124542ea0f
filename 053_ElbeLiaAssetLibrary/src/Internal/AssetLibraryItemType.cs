/*
 * Kinds of asset library item; Unknown is the default zero value.
 */
namespace ElbeLia.AssetLibrary.Internal
{
    internal enum AssetLibraryItemType
    {
        Unknown,

        Image,

        Video,

        Audio,

        Character
    }
}
