using System;

namespace Zaldaren.Text
{
    /// <summary>
    /// Has extension methods for an <see cref="ICaretRange"/>.
    /// </summary>
    public static class CaretRangeExtensions
    {
        /// <summary>
        /// Compares edit indices rather than carets, so 1+1 and 2+0 count as no selection.
        /// </summary>
        public static bool HasSelection(this ICaretRange caretSource)
        {
            return caretSource.BeginCaret.EditIndex != caretSource.EndCaret.EditIndex;
        }

        public static Range SelectionRange(this ICaretRange caretSource)
        {
            // Begin and end are taken as they are, so a backward selection gives a range with
            // Begin greater than End.
            return new Range(caretSource.BeginCaret.EditIndex, caretSource.EndCaret.EditIndex);
        }
        
        /// <summary>
        /// Gets the format range (i.e., the edit range) on the editor.
        /// </summary>
        /// <param name="caretSource"></param>
        /// <returns></returns>
        public static Range FormattingRange(this IEditor caretSource)
        {
            // Both ends are clamped by the editor first, so a caret outside the document still
            // gives a usable range.
            return new Range(caretSource.ClampCaret(caretSource.BeginCaret).EditIndex, caretSource.ClampCaret(caretSource.EndCaret).EditIndex);
        }
    }
}
