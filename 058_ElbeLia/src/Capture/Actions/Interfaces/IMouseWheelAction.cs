/*
 * Extends the drag contract with Modifier flags, which can combine several bits.
 */
using ElbeLia.Capture.Actions.Controller;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IMouseWheelAction : IMouseDragAction
{
    Modifier Modifier { get; }
}
