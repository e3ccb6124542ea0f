/*
 * Adds the affected shape collection to clone event data, copying the layer, reason and offset
 * from an existing event.
 */
using Imaging = Zaldaren.Drawing.Imaging;



namespace Zaldaren.Design;

public sealed class ShapeCloneEventArgs : Imaging.CloneEventArgs
{
    public IShapeCollection Shapes { get; }
    public ShapeCloneEventArgs(Imaging.CloneEventArgs e, IShapeCollection shapes)
    {
        Layer = e.Layer;
        Reason = e.Reason;
        Offset = e.Offset;
        Shapes = shapes;
    }
}
