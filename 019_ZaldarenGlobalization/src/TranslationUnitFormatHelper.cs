using Zaldaren.Text;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// Tells the format of a unit's text from the text itself.
    /// </summary>
    public static class TranslationUnitFormatHelper
    {
        /// <summary>
        /// RTF for RTF text, Document for a text document or content state, None for plain text
        /// (or null).
        /// </summary>
        public static TranslationUnitFormat FormatFromText(string text)
        {
            if (DocumentStateHelper.IsRtf(text))
            {
                return TranslationUnitFormat.Rtf;
            }

            return DocumentStateHelper.IsDocument(text) || DocumentStateHelper.IsContent(text)
                ? TranslationUnitFormat.Document
                : TranslationUnitFormat.None;
        }
    }
}
