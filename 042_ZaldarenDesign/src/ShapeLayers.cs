using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

/// <summary>
/// The layers of a shape collection's shapes, in paint order, on the stage that shows the
/// collection.
/// </summary>
public class ShapeLayers : Layers
{
    public ShapeLayers(IShapeCollection shapes)
    {
        Shapes = shapes;
    }

    /// <summary>
    /// The collection whose shapes these layers paint.
    /// </summary>
    public IShapeCollection Shapes { get; }

    /// <summary>
    /// The shapes under these layers changed (a child added, removed or moved): the stage paints
    /// them again.
    /// </summary>
    public void MakeDirty()
    {
        StageContext?.Invalidate();
    }

    /// <summary>
    /// The dimming of the layers (shapes not shown at the playhead) changed: the stage paints them
    /// again with the new dimming.
    /// </summary>
    public void ClearDimmedLayersCache()
    {
        StageContext?.Invalidate();
    }
}
