/*
 * The inline group element name, its id prefix and ctype, and the target element name for XLIFF
 * 1.2.
 */
namespace Zaldaren.Globalization.Internal.Xliff.V1_2
{
    internal static class Constants
    {
        internal const string GroupElementName = "g";
        internal const string GroupTextIdPrefix = "text_";
        internal const string GroupTextCtype = "x-text";
        internal const string TargetElementName = "target";
    }
}
