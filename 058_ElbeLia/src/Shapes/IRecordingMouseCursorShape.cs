/*
 * Extends the mouse cursor shape with a flag to hide the mouse once its move completes.
 */
namespace ElbeLia.Shapes
{
    public interface IRecordingMouseCursorShape : IMouseCursorShape
    {
        bool HideMouseOnMoveComplete { get; set; }
    }
}
