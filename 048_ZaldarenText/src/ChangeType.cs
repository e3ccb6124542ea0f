/*
 * Enumeration of five change kinds, numbered 0 to 4 in declaration order.
 */
namespace Zaldaren.Text {
    public enum ChangeType {
        Typing,
        Caret,
        Insert,
        Delete,
        Style
    }
}
