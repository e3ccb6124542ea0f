namespace Zaldaren.Globalization
{
    public static class XliffConstants
    {
        /// <summary>
        /// Data type for placeholders that wrap a block. Span placeholders use x-style instead.
        /// </summary>
        internal const string BeginPlaceHolderDataTypeBlock = "x-block";
        /// <summary>
        /// Id prefixes for blocks, spans and marked spans in exported XLIFF.
        /// </summary>
        public const string BlockIdPrefix = "block_";
        public const string SpanIdPrefix = "span_";
        public const string MarkedSpanIdPrefix = "mrk_";

        internal const string VersionAttributeName = "version";
        internal const string GenericItemPrefix = "generic_";

        /// <summary>
        /// Represents a span indicating a predifined style. We use this because open xml will not allow to open a file
        /// with a span containing child spans
        /// </summary>
        internal const string PlaceHolderDataTypeSpan = "x-style";

        /// <summary>
        /// Data types that tell a document-state unit apart from a plain-text unit.
        /// </summary>
        internal const string TranslationUnitDataTypeDocumentState = "x-DocumentState";
        internal const string TranslationUnitDataTypePlainText = "plaintext";
    }
}
