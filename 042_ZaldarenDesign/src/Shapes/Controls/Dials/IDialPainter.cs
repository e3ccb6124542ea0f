/*
 * Contract for drawing a dial in two parts, a face and a pointer. It builds their outline paths,
 * paints them on a layer, and adds their vector data for the player, each from bounds and an
 * appearance. Face rotation and the pointer transform arrive as arguments rather than through a
 * property.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Controls.Dials;

public interface IDialPainter
{
    public Size DefaultSize { get; }

    public void UpdateStates(IShapeStates states);

    public void AddDefaultPointerAppearance(IAppearance appearance);
    public void AddDefaultFaceAppearance(IAppearance appearance);

    public GraphicsPath CreatePointerPath(RectangleF bounds);

    public GraphicsPath CreateFacePath(RectangleF bounds);

    public GraphicsPath CreateFacePathForPublish(RectangleF faceBoundsForPublish);

    public void PaintFace(PaintLayerEventArgs e, IAppearance faceAppearance, Rectangle faceBounds, float rotation);

    /// <summary>
    /// The transform may be omitted, and then it defaults to null. The face appearance is passed
    /// along with the pointer's.
    /// </summary>
    public void PaintPointer(PaintLayerEventArgs e, IAppearance pointerAppearance, IAppearance faceAppearance, Rectangle pointerBounds, System.Drawing.Drawing2D.Matrix transform = null);

    public void AddFaceVectorData(IPlayerService service, bwVectorShape vectorShape, Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData vectorData, float rotation, Rectangle faceBounds, IAppearance faceAppearance);

    public void AddPointerOverlayVectorData(IPlayerService service, bwVectorShape vectorShape, Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData vectorData, Rectangle faceFounds);

    public void AddPointerVectorData(Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData vectorData, Rectangle pointerBounds, IAppearance pointerAppearances);

    /// <summary>
    /// Maps the shape's whole bounds to the rectangle the face occupies.
    /// </summary>
    public RectangleF CalculateFaceBounds(RectangleF shapeBounds);
}
