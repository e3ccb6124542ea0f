namespace Zaldaren.Globalization
{
    public enum TranslationUnitFormat
    {
        /// <summary>
        /// None is 0, the value a unit gets when no format is set.
        /// </summary>
        None,
        Rtf,
        Document,
        Captions,
    }

    public static class TranslationUnitFormatHelper
    {
        /// <summary>
        /// The format a unit's text is in: a text document, RTF, or plain text (None).
        /// </summary>
        public static TranslationUnitFormat FormatFromText(string? text) =>
            Zaldaren.Text.DocumentStateHelper.IsDocument(text) ? TranslationUnitFormat.Document
            : Zaldaren.Text.DocumentStateHelper.IsRtf(text) ? TranslationUnitFormat.Rtf
            : TranslationUnitFormat.None;

        /// <summary>
        /// True for the formats whose text carries markup (RTF or a text document).
        /// </summary>
        public static bool IsRtfOrDocument(this TranslationUnitFormat format) =>
            format == TranslationUnitFormat.Rtf || format == TranslationUnitFormat.Document;
    }
}
