/*
 * Renders a rectangle whose bottom-right corner is cut off by a fold, with a semi-transparent
 * black shadow triangle over the cut, both for on-screen painting and for vector export. The fold
 * size is a relative Corner value, capped at 0.5 and measured against the shorter side of the
 * bounds. GetCorner falls back to a placeholder renderer's value until VertexSet is true. A single
 * drag handle sits where the fold meets the bottom edge: HandleContains arms a drag state,
 * SetHandlePos turns the pointer position back into Corner, and the Corner setter records undo
 * steps grouped in cornerHistory until Commit clears it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Artic = Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic;

/// <summary>
/// Represents a folded corner shape renderer.
/// </summary>
[Serializable]
public sealed class FoldedCornerShapeRenderer : DrawingShapeRenderer<Artic.FoldedCornerShapeRendererModel>, IFoldedCornerShapeRenderer {
    #region Constructors
    internal FoldedCornerShapeRenderer(IShape shape, Artic.FoldedCornerShapeRendererModel model)
        : base(shape, model) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeRenderer"/> class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    private FoldedCornerShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){ }
    #endregion

    #region Private Constants
    /// <summary>
    /// State bit that HandleContains sets when a vertex drag starts on the corner handle;
    /// SetHandlePos does nothing unless it is set.
    /// </summary>
    private const int STATE_DRAGGINGCORNER = 1;
    #endregion

    #region Private Fields
    /// <summary>
    /// Undo group passed by ref to BeginUndoGrouping so it can be reused across Corner setter
    /// calls.
    /// </summary>
    private IUndoGroup cornerHistory;
    #endregion

    #region Overrides of ResizableObject
    /// <summary>
    /// Clearing cornerHistory after the base commit makes the next Corner change open a new undo
    /// group instead of joining the previous one.
    /// </summary>
    public override void Commit() {
        base.Commit();
        this.cornerHistory = null;
    }
    #endregion
    #region IterationModifier
    /// <summary>
    /// Gets/Sets the Corner
    /// </summary>
    public float Corner {
        get {
            // Reads through GetCorner, so the value may come from the placeholder and is already
            // capped at 0.5.
            return this.GetCorner(this.Bounds);
        }

        set {
            var maximumCorner = this.GetMaximumRelativeCorner(this.Bounds);
            // Clamped to [0, 0.5]; for example 1.8 becomes 0.5 and -0.2 becomes 0.
            MathEx.Constrain(ref value, 0, maximumCorner);

            // A value within 0.00001 of the stored corner counts as unchanged, so no undo step is
            // recorded.
            if (FloatingPointHelper.Equal(Model.Corner, value, 0.00001f)) {
                return;
            }
            // With no UndoManager the using receives null, which C# allows, and RegisterUndo still
            // runs.
            using (this.UndoManager?.BeginUndoGrouping(ref this.cornerHistory, Resources.ResizeObject)) {
                // The undo step stores Corner together with VertexSet. The new state is (value,
                // true), which stops GetCorner from falling back to the placeholder; undoing
                // restores both old fields and marks the renderer dirty.
                this.RegisterUndo<ValueTuple<float, bool>>(oldValue => {
                    Model.Corner = oldValue.Item1;
                    Model.VertexSet = oldValue.Item2;

                    MakeDirty(true);
                }, () => new ValueTuple<float, bool>(Model.Corner.Value, Model.VertexSet.Value), new ValueTuple<float, bool>(value, true), nameof(Corner));
            }
        }
    }
    /// <summary>
    /// Fixed at half, whatever the bounds, so the fold never passes the middle of the shorter side.
    /// </summary>
    private float GetMaximumRelativeCorner(RectangleF bounds) {
        return 0.5f;
    }
    #endregion

    #region Additional Members
    public float GetCorner(RectangleF bounds) {
        var maximumCorner = this.GetMaximumRelativeCorner(bounds);
        var corner = Model.Corner;

        // Until the corner has been set on this renderer, a placeholder renderer with a model of
        // the same kind supplies the value; a placeholder corner of 0.8 still yields 0.5 after the
        // cap.
        if (!this.VertexSet && this.PlaceholderRenderer is Zaldaren.DataModel.IModelElementProvider provider && provider.Model is Artic.FoldedCornerShapeRendererModel placeholderModel) {
            corner = placeholderModel.Corner;
        }

        return Math.Min(corner, maximumCorner);
    }
    /// <summary>
    /// Handle position computed on the layer's draw location, used for hit testing.
    /// </summary>
    private PointF CornerCore => this.GetCornerCore(this.Layer.DrawLocation);
    /// <summary>
    /// Pixels = relative dimension × corner; bounds of 200 by 100 with corner 0.3 give 100 × 0.3 =
    /// 30.
    /// </summary>
    private float GetCornerInPixels(RectangleF bounds) {
        return this.GetRelativeDimension(bounds) * this.GetCorner(bounds);
    }
    /// <summary>
    /// The handle lies on the bottom edge where the fold starts: for bounds (0,0,200,100) and 30
    /// pixels it is (170,100).
    /// </summary>
    private PointF GetCornerCore(RectangleF bounds) {
        var normalized = bounds;

        return new PointF(normalized.Right - this.GetCornerInPixels(normalized), normalized.Bottom);
    }
    /// <summary>
    /// Shorter side of the normalized rectangle, negated when the raw bounds have a negative width.
    /// </summary>
    private float GetRelativeDimension(RectangleF bounds) {
        var rect = ImagingHelper.NormalizeRectangle(bounds);
        var relativeDimension = Math.Min(rect.Width, rect.Height);
        relativeDimension = this.GetFlippedRelativeDimension(relativeDimension, bounds);

        return relativeDimension;
    }
    /// <summary>
    /// Only the sign of the width counts; a negative height leaves the value positive.
    /// </summary>
    private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds) {
        var value = relativeDimension;
        if (bounds.Width < 0) {
            value *= -1;
        }

        return value;
    }
    /// <summary>
    /// 12-pixel square centred on the rounded handle point, used as the grab area.
    /// </summary>
    private Rectangle CornerRectangle {
        get {
            var point = Point.Round(this.CornerCore);
            return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
        }
    }
    #endregion

    #region Overrides of ScaledRenderer
    /// <summary>
    /// The only handle, computed from r rather than from the layer's draw location.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r) {
        return new[] {this.GetCornerCore(r)};
    }

    protected override bool HandleContains(int x, int y) {
        if (this.CornerRectangle.Contains(x, y)) {
            // A hit arms the drag state only while a vertex drag is in progress; outside a drag
            // the hit is still reported.
            if (this.IsDraggingVertex) {
                SetState(STATE_DRAGGINGCORNER, true);
            }
            return true;
        }
        return false;
    }

    protected override void SetHandlePos(RectangleF r, PointF p) {
        if (!GetState(STATE_DRAGGINGCORNER)) {
            return;
        }

        // Reverses GetCornerCore: with r (0,0,200,100) and the pointer at X=170, (200-170)/100 =
        // 0.3; the setter then clamps the value and records undo.
        this.Corner = (r.Right - p.X) / this.GetRelativeDimension(r);
    }
    #endregion

    #region Overrides of ShapeRenderer
    protected override void GetVectorData(VectorDataArgs e) {
        var normalized = ImagingHelper.NormalizeRectangle(e.Bounds);

        // Nothing is emitted for a rectangle that has collapsed to zero width or zero height.
        if (!FloatingPointHelper.Equal(normalized.Width, 0d, 0.00001) &&
            !FloatingPointHelper.Equal(normalized.Height, 0d, 0.00001)) {
            this.AddToVectorData(e);
        }
    }

    /// <summary>
    /// Writes the outline path to e.VectorData and, when there is a fold, a second shadow path with
    /// its own fill, following the same geometry as OnPaintAppearance.
    /// </summary>
    private void AddToVectorData(VectorDataArgs e) {
        var vectorData = e.VectorData;
        var bounds = e.Bounds;
        var normalized = ImagingHelper.NormalizeRectangle(bounds);
        var cornerPixels = this.GetCornerInPixels(normalized);

        // Draw path
        using (var path = new GraphicsPath()) {
            // With no fold the outline is a plain rectangle; otherwise it is a five-point outline
            // that skips the bottom-right corner. For (0,0,200,100) and 30 pixels the points are
            // (170,100), (0,100), (0,0), (200,0), (200,70).
            if (this.GetCorner(normalized) <= 0) {
                path.AddRectangle(normalized);
            }
            else {
                // Create main border editPath
                path.AddPolygon(new[] {
                    new PointF(normalized.Right - cornerPixels, normalized.Bottom),
                    new PointF(normalized.Left, normalized.Bottom),
                    new PointF(normalized.Left, normalized.Top),
                    new PointF(normalized.Right, normalized.Top),
                    new PointF(normalized.Right, normalized.Bottom - cornerPixels)
                });
            }
            path.CloseAllFigures();

            // If it's transformed, warp editPath
            if (!bounds.Equals(normalized)) {
                // The path is built on normalized bounds and then mapped onto the raw bounds'
                // top-left, top-right and bottom-left corners, so a negative width or height
                // mirrors it.
                path.WarpPath(new[]
                {
                    new PointF(bounds.Left, bounds.Top),
                    new PointF(bounds.Right, bounds.Top),
                    new PointF(bounds.Left, bounds.Bottom)
                }, normalized);
            }
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
        }


        // Ends the outline path before the shadow path starts.
        vectorData.EndPath();

        // Draw shadow path
        if (this.GetCorner(normalized) > 0)
        {
            using var path = new GraphicsPath();

            // Add shadow editPath in the top / right corner
            var middle = new PointF(normalized.Right - cornerPixels + cornerPixels * 0.2f, normalized.Bottom - cornerPixels + cornerPixels * 0.2f);
            // Open polyline along the cut, bent inward through a point 0.8 × corner pixels from
            // the right and bottom edges; for 30 pixels on (0,0,200,100) the middle is (176,76).
            path.AddLines(new[]
            {
                new PointF(normalized.Right, normalized.Bottom - cornerPixels),
                middle,
                new PointF(normalized.Right - cornerPixels, normalized.Bottom),
            });

            // If it's transformed, warp editPath
            if (!bounds.Equals(normalized)) {
                path.WarpPath(new[]
                {
                    new PointF(bounds.Left, bounds.Top),
                    new PointF(bounds.Right, bounds.Top),
                    new PointF(bounds.Left, bounds.Bottom)
                }, normalized);
            }

            var appearance = e.Appearance;

            const int shadowOpacity = 50;

            var fillType = appearance.FillType;
            var alpha = shadowOpacity;
            // Alpha defaults to 50. Transparent fills and background-only output get 0; the guard
            // case comes before Solid, so background-only wins for any fill type. A solid fill
            // scales 50 by its colour alpha, so A=255 gives 50 and A=128 gives round(25.1) = 25,
            // while other fill types keep 50.
            switch (fillType)
            {
                case Zaldaren.DataModel.Enums.FillType.Transparent:
                case var _ when e.BackgroundOnly:
                    alpha = 0;
                    break;
                case Zaldaren.DataModel.Enums.FillType.Solid:
                {
                    var solidFill = appearance.SolidFill;
                    alpha = (int)Math.Round(shadowOpacity / 255f * solidFill.Color.ToColor(this.Shape.ThemeColors, this.Shape.ColorScheme).A);
                    break;
                }
            }

            // The shadow fill is started even when alpha is 0.
            vectorData.StartSolidFill(Color.FromArgb(alpha, 0, 0, 0));
            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
        }
    }
    /// <summary>
    /// Supplies the subclass that carries Corner, so SaveRestorePoint and OnRestored can reach it
    /// through their type tests.
    /// </summary>
    protected override ShapeRendererRestoreState GetRestoreState() {
        return new FoldedCornerShapeRendererRestoreState();
    }
    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate) {
        base.SaveRestorePoint(rstate);

        if (rstate is FoldedCornerShapeRendererRestoreState state) {
            state.Corner = Model.Corner;
        }
    }
    protected override void OnRestored(ShapeRendererRestoreState rstate) {
        base.OnRestored(rstate);

        // Only a corner change larger than 0.00001 marks the renderer dirty.
        if (rstate is FoldedCornerShapeRendererRestoreState state && !FloatingPointHelper.Equal(state.Corner, Model.Corner, 0.00001f)) {
            MakeDirty(true);
        }
    }
    /// <summary>
    /// Entries the base class accepts are handled there first. Otherwise an entry read as a single
    /// under the corner key sets Model.Corner, and any other entry returns false.
    /// </summary>
    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context) {
        if (base.LegacySetObjectData(entry, c, context)) {
            return true;
        }
        var success = false;
        var value = 0f;
        success |= entry.GetSingle(c, SerializationConstants.Corner, ref value);
        if (success) {
            Model.Corner = value;
            return true;
        }
        return false;
    }
    #endregion
    #region Overrides of DrawingShapeRenderer
    /// <summary>
    /// Uses the same geometry as AddToVectorData but draws through Graphics: the outline is filled
    /// and outlined, then the shadow triangle is filled and outlined on top.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e) {
        var path = new GraphicsPath();

        var normalized = e.Bounds;
        normalized = ImagingHelper.NormalizeRectangle(normalized);
        var cornerPixels = this.GetCornerInPixels(normalized);

        // Draw main editPath
        if (this.GetCorner(normalized) <= 0) {
            path.AddRectangle(normalized);
        }
        else {
            // Create main border editPath
            path.AddPolygon(new[] {
                new PointF(normalized.Right - cornerPixels, normalized.Bottom),
                new PointF(normalized.Left, normalized.Bottom),
                new PointF(normalized.Left, normalized.Top),
                new PointF(normalized.Right, normalized.Top),
                new PointF(normalized.Right, normalized.Bottom - cornerPixels)
            });
        }
        path.CloseAllFigures();

        // If it's transformed, warp editPath
        if (!e.Bounds.Equals(normalized)) {
            path.WarpPath(new[]
            {
                new PointF(e.Bounds.Left, e.Bounds.Top),
                new PointF(e.Bounds.Right, e.Bounds.Top),
                new PointF(e.Bounds.Left, e.Bounds.Bottom)
            }, normalized);
        }
        this.FillAndOutlinePath(e, path, normalized);

        // Draw shadow editPath
        if (this.GetCorner(normalized) > 0)
        {
            using var shadowPath = new GraphicsPath();
            
            // Add shadow editPath in the top / right corner
            var middle = new PointF(normalized.Right - cornerPixels + cornerPixels * 0.2f, normalized.Bottom - cornerPixels + cornerPixels * 0.2f);
            shadowPath.AddLines(new[]
            {
                new PointF(normalized.Right, normalized.Bottom - cornerPixels),
                middle,
                new PointF(normalized.Right - cornerPixels, normalized.Bottom),
            });

            // If it's transformed, warp editPath
            if (!e.Bounds.Equals(normalized)) {
                shadowPath.WarpPath(new[]
                {
                    new PointF(e.Bounds.Left, e.Bounds.Top),
                    new PointF(e.Bounds.Right, e.Bounds.Top),
                    new PointF(e.Bounds.Left, e.Bounds.Bottom)
                }, normalized);
            }
            // The appearance comes from the paint state unless the tag is a MetafileState, whose
            // appearance wins; unlike the vector output, there is no background-only case here.
            var appearance = this.Shape.GetAppearanceFromPaintState(e.PaintState);
            if (e.Tag is MetafileState state) {
                appearance = state.Appearance;
            }

            const int shadowOpacity = 50;

            var fillType = appearance.FillType;
            var alpha = shadowOpacity;
            switch (fillType)
            {
                case Zaldaren.DataModel.Enums.FillType.Transparent:
                    alpha = 0;
                    break;
                case Zaldaren.DataModel.Enums.FillType.Solid:
                {
                    var solidFill = appearance.SolidFill;
                    alpha = (int)Math.Round(shadowOpacity / 255f * solidFill.Color.ToColor(this.Shape.ThemeColors, this.Shape.ColorScheme).A);
                    break;
                }
            }

            // FillPath closes the three-point polyline into a triangle; with alpha 0 no brush is
            // created, but the shadow line is still outlined.
            if (alpha > 0)
            {
                using var brush = new SolidBrush(Color.FromArgb(alpha, 0, 0, 0));
                e.Graphics.FillPath(brush, shadowPath);
            }

            this.OutlinePath(e, shadowPath, normalized);
        }

        // Only the main outline is transformed and stored with SetPath; the shadow path is
        // disposed at the end of its block.
        this.TransformPath(path, e.Bounds);
        this.SetPath(path);
    }
    #endregion
    #region Internal Classes
    /// <summary>
    /// Key of the legacy Corner entry read in LegacySetObjectData.
    /// </summary>
    private static class SerializationConstants {
        public const string Corner = "corner";
    }
    private sealed class FoldedCornerShapeRendererRestoreState : ShapeRendererRestoreState {
        #region Properties
        public float Corner { get; set; }
        #endregion
    }
    #endregion
}
