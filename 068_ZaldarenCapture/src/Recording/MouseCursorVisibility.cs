/*
 * Cursor export modes: shown, hidden, or hidden only on the first frame.
 */
namespace Zaldaren.Capture.Recording;

public enum MouseCursorVisibility
{
    Show,
    Hide,
    HideOnFirstFrameOnly
}
