/*
 * Fixed relationship ids rId1 to rId7 for the package-level parts, each named after a matching
 * ContentTypes and RelationshipTypes constant.
 */
namespace Zaldaren.Document
{
    public static class RelationshipIds
    {
        public const string Thumbnail = "rId1";
        public const string ExtendedFileProperties = "rId2";
        public const string ViewProperties = "rId3";
        public const string DefaultStyles = "rId4";
        public const string PlayerData = "rId5";
        public const string Theme = "rId6";
        public const string FeatureManifest = "rId7";
    }
}
