/*
 * Cursor presence, a settable click flag, an end point and a cursor shape for chaining mouse
 * movement.
 */
using ElbeLia.Shapes;
using System.Drawing;

namespace ElbeLia.Capture.Interfaces;

public interface IMouseChainingSupport
{
    bool HasMouseCursor { get; }

    bool HasMouseCursorClick { get; set; }

    Point EndPosition { get; }

    IMouseCursorShape MouseCursorShape { get; }
}
