/*
 * Exposes a selection as its begin and end Caret values.
 */
namespace Zaldaren.Text {
    public interface ICaretRange {
        Caret BeginCaret { get; }
        Caret EndCaret { get; }
    }
}
