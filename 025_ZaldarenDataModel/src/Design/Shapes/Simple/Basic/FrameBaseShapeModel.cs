/*
 * Memberless abstract drawing shape that check mark, half-frame and corner shapes extend.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    public abstract class FrameBaseShapeModel : DrawingShapeModel
    {
    }
}
