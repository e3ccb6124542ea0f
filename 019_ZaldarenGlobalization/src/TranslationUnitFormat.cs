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

    public static class TranslationUnitFormatExtensions
    {
        /// <summary>
        /// True for the formats whose text carries markup (RTF or a text document).
        /// </summary>
        public static bool IsRtfOrDocument(this TranslationUnitFormat format) =>
            format == TranslationUnitFormat.Rtf || format == TranslationUnitFormat.Document;
    }
}
