/*
 * Two-valued horizontal direction, right or left, internal to this assembly.
 */
namespace Zaldaren.ClosedCaptionsEditor;

internal enum Direction
{
    Right,

    Left
}
