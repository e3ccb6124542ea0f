namespace Zaldaren.Text {
    /// <summary>
    /// Indicates whether the caret is lagging or leading the cursor. This affects
    /// the reporting of the caret's location in the GetCaretInfo method, which can
    /// produce two different caret infos at the same index.
    /// </summary>
    /// <remarks>
    /// In Professional Word 2002 on US English, the following occurs:
    /// First, cause the caret to be at the end of the last line by selecting all
    /// and pressing the End key (While typing clears enough space to show an extra
    /// line, all hidden text is deleted). Second, select the hidden text and turn
    /// into real text by setting the font color to something other than white.
    /// Third, using the arrow, kepad End key or mouse, select at the start of the
    /// carriage return that terminates the second to last line.
    /// 
    /// Note the caret is at the beginning of the second to last line. This is the
    /// CaretType.Leading case. Pressing the Left Arrow will cause the caret to
    /// terminate at the end of the last line. This is the CaretType.Trailing case.
    /// In this case, there are two different possible positions of the caret.
    /// Because it's very rare to want the caret information at the end of a line,
    /// and a bit obscure to know that the CR is the 'cause', we don't provide any
    /// way of asking for us to report GetCaretInfo at the start of the CR or at the
    /// end of the second to last line.
    /// </remarks>
    public enum CaretType {
        /// <summary>
        /// Leading reports the caret at the start of the next line when one index has two visual
        /// positions; Trailing reports it at the end of the previous line.
        /// </summary>
        Leading,
        Trailing
    }
}
