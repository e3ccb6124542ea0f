/*
 * Relative move targets for slide layers, used by the manager's MoveItems and the
 * MoveItemRequested events.
 */
namespace Zaldaren.Design.UI.SlideLayers
{
    public enum SlideLayerMoveOperation
    {
        Top,
        Bottom,
        Up,
        Down
    }
}
