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
        PlainText,
    }

    public static class TranslationUnitFormatHelper
    {
        /// <summary>
        /// The format of a unit's text: RTF, a text document (document or content state), or plain
        /// text (None).
        /// </summary>
        public static TranslationUnitFormat FormatFromText(string? text)
        {
            if (Zaldaren.Text.DocumentStateHelper.IsRtf(text))
                return TranslationUnitFormat.Rtf;
            if (Zaldaren.Text.DocumentStateHelper.IsDocument(text) || Zaldaren.Text.DocumentStateHelper.IsContent(text))
                return TranslationUnitFormat.Document;
            return TranslationUnitFormat.None;
        }

        /// <summary>
        /// True for the formats whose text carries markup (RTF or a text document).
        /// </summary>
        public static bool IsRtfOrDocument(this TranslationUnitFormat format) =>
            format == TranslationUnitFormat.Rtf || format == TranslationUnitFormat.Document;
    }
}
