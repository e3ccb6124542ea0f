/*
 * Metadata key names under the "Normalized." prefix for an exception's type, original message and
 * original path.
 */
namespace Zaldaren.Diagnostics
{
    public static class NormalizationMetadataKeys
    {
        public const string ExceptionType = "Normalized.ExceptionType";
        public const string OriginalMessage = "Normalized.OriginalMessage";
        public const string OriginalPath = "Normalized.OriginalPath";
    }
}
