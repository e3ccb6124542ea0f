/*
 * Reasons an edit is cancelled: undo, redo or a shape change.
 */
namespace Zaldaren.Design;

public enum CancelEditReason
{
    Undo,
    Redo,
    ShapeChange
}
