/*
 * Internal three-state tag marker: None is 0, Start 1, End 2.
 */
namespace Zaldaren.Text {
    internal enum TagType {
        None = 0,
        Start,
        End,
    }
}
