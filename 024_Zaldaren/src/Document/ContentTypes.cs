/*
 * MIME content types for the parts of a project package. Most take the form application/…+xml;
 * core properties use the standard Open XML package core-properties type, and the thumbnail is
 * JPEG.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Document
{
    public static class ContentTypes
    {
        public const string Summary = @"application/summary+xml";

        public const string CoreFileProperties = @"application/vnd.openxmlformats-package.core-properties+xml";
        public const string DefaultStyles = @"application/defaultStyles+xml";
        public const string ExtendedFileProperties = @"application/extended-properties+xml";

        public const string PlayerData = @"application/playerProps+xml";

        /// <summary>
        /// Slide, layout and master parts have no fixed id in RelationshipIds, unlike the single
        /// package-level parts.
        /// </summary>
        public const string SlideLayout = @"application/slideLayout+xml";
        public const string SlideMaster = @"application/slideMaster+xml";
        public const string Slide = @"application/slide+xml";

        public const string Theme = @"application/theme+xml";
        public const string Thumbnail = @"image/jpeg";

        public const string ViewProperties = @"application/viewProps+xml";
        public const string FeatureManifest = @"applicaton/featureManifest+xml";
    }
}
