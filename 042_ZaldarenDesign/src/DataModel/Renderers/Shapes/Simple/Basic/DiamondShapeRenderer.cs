using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Artics = Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic;

/// <summary>
/// Represents a diamond shape renderer.
/// </summary>
[Serializable]
public sealed class DiamondShapeRenderer : DrawingShapeRenderer<Artics.DiamondShapeRendererModel> {
    #region Constructors
    internal DiamondShapeRenderer(IShape shape, Artics.DiamondShapeRendererModel model)
        : base(shape, model) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeRenderer"/> class with serialized data.
    /// </summary>
    private DiamondShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    #endregion
    #region Overrides of DrawingShapeRenderer
    /// <summary>
    /// The vertices are the midpoints of the four edges, taken from the bounds as given, so
    /// negative sizes still meet at the centre.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds) {
        var horizontalCenter = bounds.Left + bounds.Width / 2;
        var verticalCenter = bounds.Top + bounds.Height / 2;

        path.AddPolygon(new[] {
            new PointF(horizontalCenter, bounds.Top),
            new PointF(bounds.Left, verticalCenter),
            new PointF(horizontalCenter, bounds.Bottom),
            new PointF(bounds.Right, verticalCenter)
        });
        // AddPolygon already closes its figure; this also closes any open figure the caller put
        // into the path.
        path.CloseAllFigures();
    }
    public override void OnPaintAppearance(PaintLayerEventArgs e) {
        var path = new GraphicsPath();
        this.AddToPath(path, e.Bounds);

        // No normalized rectangle is passed, unlike the other shapes here.
        this.FillAndOutlinePath(e, path);

        this.TransformPath(path, e.Bounds);
        this.SetPath(path);
    }

    /// <summary>
    /// An empty array, so no handle is drawn and HandleContains never reports a hit.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r) {
        // Diamond does not have any control handles.
        return new PointF[] {};
    }

    protected override bool HandleContains(int x, int y) {
        // Diamond does not have any control handles.
        return false;
    }

    protected override void SetHandlePos(RectangleF r, PointF p) {
        // Diamond does not have any control handles.
    }
    #endregion
}
