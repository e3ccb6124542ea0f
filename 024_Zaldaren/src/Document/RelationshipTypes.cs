/*
 * Relationship type names that link package parts. Summary, core properties and the thumbnails sit
 * under a "metadata/" prefix, and the rest are bare names.
 */
namespace Zaldaren.Document
{
    public static class RelationshipTypes
    {
        public const string Main = @"main";
        public const string Summary = @"metadata/summary";
        public const string Theme = @"theme";
        public const string ViewProperties = @"viewProps";
        public const string Slide = @"slide";
        public const string SlideLayout = @"slideLayout";
        public const string SlideMaster = @"slideMaster";

        public const string CoreFileProperties = @"metadata/core-properties";
        public const string ExtendedFileProperties = @"extended-properties";
        public const string Thumbnail = @"metadata/thumbnail";

        public const string DefaultStyles = @"defaultStyles";
        public const string PlayerData = @"playerProps";


        /// <summary>
        /// Media and the two theme thumbnail types have no counterpart in ContentTypes or
        /// RelationshipIds.
        /// </summary>
        public const string Media = @"media";
        public const string ThemeThumbnail = @"metadata/auxThumbnail";
        public const string ThemeThumbnailSmall = @"metadata/auxThumbnailSmall";

        public const string FeatureManifest = @"featureManfiest";

    }
}
