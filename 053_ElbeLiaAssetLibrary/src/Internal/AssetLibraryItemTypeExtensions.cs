namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// The value of an item type in the media library's analytics events ("media-library-type"),
    /// as the replace commands write it: the type's name in lower case ("image", "video", ...).
    /// </summary>
    internal static class AssetLibraryItemTypeExtensions
    {
        public static string ToAnalyticsValue(this AssetLibraryItemType itemType)
        {
            return itemType.ToString().ToLowerInvariant();
        }
    }
}
