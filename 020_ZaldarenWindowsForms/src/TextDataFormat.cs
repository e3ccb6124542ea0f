namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Enumeration of text data formats
    /// </summary>
    public enum TextDataFormat
    {
        /// <summary>Text format</summary>
        Text,

        /// <summary>Unicode text format</summary>
        UnicodeText,

        /// <summary>Rich Text Format</summary>
        Rtf,

        /// <summary>HTML format</summary>
        Html,

        /// <summary>Comma Separated values</summary>
        CommaSeparatedValue
    }
}
