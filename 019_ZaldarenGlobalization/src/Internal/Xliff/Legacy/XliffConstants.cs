/*
 * String names of XLIFF elements and attributes, such as file, header, body, trans-unit, source
 * and target, plus the tool details and language attributes.
 */
namespace Zaldaren.Globalization.Internal.Xliff.Legacy
{
    internal static class XliffConstants
    {
        internal const string BodyNodeName = "body";

        internal const string DataTypeName = "datatype";
        internal const string CTypeAttributeName = "ctype";

        internal const string FileNodeName = "file";
        /// <summary>
        /// x is the XLIFF standalone placeholder element for inline codes.
        /// </summary>
        internal const string GenericPlaceholderTag = "x";
        internal const string HeaderNodeName = "header";
        internal const string IdentifierAttributeName = "id";

        /// <summary>
        /// This is a value of the state attribute rather than an element name.
        /// </summary>
        internal const string NewTag = "new";
        internal const string OriginalName = "original";
        internal const string StateTag = "state";
        internal const string Tool = "tool";
        internal const string ToolCompany = "tool-company";
        internal const string ToolId = "tool-id";
        internal const string ToolName = "tool-name";
        internal const string ToolVersion = "tool-version";
        internal const string TranslationUnitName = "trans-unit";
        /// <summary>
        /// It uses the reserved xml prefix, which XML binds to its own namespace; the local name
        /// alone is lang.
        /// </summary>
        internal const string XmlLangTag = "xml:lang";
        internal const string VersionName = "version";

        internal const string SourceName = "source";
        internal const string XliffNodeName = "xliff";

        internal const string SourceLanguageName = "source-language";
        internal const string TargetLanguageName = "target-language";
        internal const string TargetName = "target";
    }
}
