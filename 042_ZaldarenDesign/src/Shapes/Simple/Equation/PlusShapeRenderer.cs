/*
 * Renders a plus sign as a 12-point polygon inside the bounds, inset by 12.5% on each side. Arm
 * thickness is a stored fraction of the shorter side. A single left-edge handle sets that
 * fraction: GetPlusHeightCore places it, and SetHandlePos applies the inverse through a setter
 * that clamps to 0..0.75, records undo and marks the shape dirty. The fraction persists as the XML
 * attribute cy, an ISerializable entry and a restore state. A layer type alongside only forwards
 * its constructor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

using Serialization = Zaldaren.Runtime.Serialization.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Equation;

public sealed class PlusShapeLayer : DrawingShapeLayer
{
    public PlusShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}

[Serializable]
public sealed class PlusShapeRenderer : DrawingShapeRenderer, IPlusShapeRenderer
{
    /// <summary>
    /// Arm thickness as a fraction of the smaller of width and height, capped at 0.75.
    /// </summary>
    private  float plusheight  = 0.2352f;
    /// <summary>
    /// Kept between edits, so consecutive changes append to one undo group until Commit clears it.
    /// </summary>
    private  IUndoGroup plusHeightHistory;

    private const int StateDraggingPlusHeight = 1;
    public const string LocalName = "plus";

    public PlusShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <summary>
    /// Copies the fraction; the undo group is not carried over.
    /// </summary>
    public PlusShapeRenderer(PlusShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        plusheight = other.plusheight;
    }

    protected override XName XName => LocalName;

    public PlusShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var xroot = base.CreateXElement(writer);
        xroot.Add(
            new XAttribute("cy", plusheight));
        return xroot;
    }

    /// <summary>
    /// The explicit float conversion throws when the cy attribute is missing.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        this.plusheight = (float)xelement.Attribute("cy");
    }

    public override void Commit()
    {
        base.Commit();
        plusHeightHistory = null;
    }

    /// <summary>
    /// A clamped value equal to the stored one adds no undo step. A real change sets VertexSet,
    /// after which GetPlusHeight stops using the placeholder's value.
    /// </summary>
    public float PlusHeight
    {
        get => GetPlusHeight(Bounds);
        set
        {
            var max = GetMaximumRelativePlusHeight();
            MathEx.Constrain(ref value, 0, max);

            if (this.plusheight != value)
            {
                plusHeightHistory = BeginOrAppendToUndoGrouping(plusHeightHistory, Properties.Resources.ResizeObject);
                this.plusheight = value;
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    private float GetMaximumRelativePlusHeight()
    {
        return 0.75f;
    }

    /// <summary>
    /// While VertexSet is false and the placeholder is a plus renderer, its stored fraction is
    /// used; either way the result is capped at 0.75.
    /// </summary>
    public float GetPlusHeight(RectangleF bounds)
    {
        var max = GetMaximumRelativePlusHeight();
        var height = plusheight;

        if (!VertexSet && PlaceholderRenderer is PlusShapeRenderer renderer)
        {
            height = renderer.plusheight;
        }

        return Math.Min(height, max);
    }

    /// <summary>
    /// Returns the shorter side of the normalized bounds, negated by GetFlippedRelativeDimension
    /// when the given bounds have negative height.
    /// </summary>
    private float GetRelativeDimension(RectangleF bounds)
    {
        var r = ImagingHelper.NormalizeRectangle(bounds);
        var max = Math.Min(r.Width, r.Height);

        return GetFlippedRelativeDimension(max, bounds);
    }

    private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        var max = relativeDimension;
        if (bounds.Height < 0)
        {
            max *= -1;
        }
        return max;
    }

    private PointF PlusHeightCore => GetPlusHeightCore(Layer.DrawLocation);

    /// <summary>
    /// Example: bounds 200 by 100 with fraction 0.2352 give 100 × 0.2352 = 23.52 pixels.
    /// </summary>
    private float GetPlusHeightInPixels(RectangleF bounds)
    {
        return GetRelativeDimension(bounds) * GetPlusHeight(bounds);
    }

    /// <summary>
    /// The handle sits on the left edge, half the arm thickness above centre. With top 0 and height
    /// 100 it is at 50 - 11.76 = 38.24, the top edge of the horizontal arm.
    /// </summary>
    private PointF GetPlusHeightCore(RectangleF bounds)
    {
        var r = bounds;
        var height = GetPlusHeightInPixels(r);
        return new PointF(r.Left, (r.Top + r.Height / 2) - height/2);
    }

    /// <summary>
    /// A 12 by 12 hit box around the rounded handle point.
    /// </summary>
    private Rectangle PlusHeightRectangle
    {
        get
        {
            var p = Point.Round(PlusHeightCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new PointF[] { GetPlusHeightCore(r) };
    }

    /// <summary>
    /// The dragging flag is set only while IsDraggingVertex is true, but a hit returns true either
    /// way.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        if (PlusHeightRectangle.Contains(x, y))
        {
            if (IsDraggingVertex)
                SetState(StateDraggingPlusHeight, true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Inverts GetPlusHeightCore: the distance above centre over half the shorter side. With a
    /// shorter side of 100, a pointer 30 above centre gives 0.6; 40 above gives 0.8, which the
    /// setter clamps to 0.75.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(StateDraggingPlusHeight))
        {
            var r2 = GetRelativeDimension(r) / 2;
            var r1 = r.Top + r.Height / 2;
            PlusHeight = (r1 - p.Y) / r2;
        }
    }

    /// <summary>
    /// For 200 by 100 bounds the inset box is 150 by 75 and ph is 23.52. phoffset is then (75 -
    /// 23.52) / 2 = 25.74 and pwoffset is (150 - 23.52) / 2 = 63.24, which centres both arms.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = ImagingHelper.NormalizeRectangle(bounds);
        var ph = GetPlusHeightInPixels(r);
        var rw = r.Width;
        var rh = r.Height;
        var hoffset = 0.125f * rw;
        var voffset = 0.125f * rh;
        var raw = RectangleF.FromLTRB(r.Left + hoffset, r.Top + voffset, r.Right - hoffset, r.Bottom - voffset);
        var phoffset = (raw.Height - ph) / 2;
        var pwoffset = (raw.Width - ph) / 2;

        // Starts at the top of the vertical arm and runs down its left side, around the left arm,
        // to the bottom. It then climbs the right side around the right arm.
        path.AddPolygon(
        [
            new PointF(raw.Left + pwoffset, raw.Top),
            new PointF(raw.Left + pwoffset, raw.Top + phoffset),
            new PointF(raw.Left, raw.Top + phoffset),
            new PointF(raw.Left, raw.Bottom - phoffset),
            new PointF(raw.Left + pwoffset, raw.Bottom - phoffset),
            new PointF(raw.Left + pwoffset, raw.Bottom),
            new PointF(raw.Right - pwoffset, raw.Bottom),
            new PointF(raw.Right - pwoffset, raw.Bottom - phoffset),
            new PointF(raw.Right, raw.Bottom - phoffset),
            new PointF(raw.Right, raw.Top + phoffset),
            new PointF(raw.Right - pwoffset, raw.Top + phoffset),
            new PointF(raw.Right - pwoffset, raw.Top)
       ]);
        // Warp receives both the original and the normalized bounds.
        Warp(path, bounds, r);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        var r = ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, path, r);

        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    private PlusShapeRenderer(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(nameof(plusheight), plusheight);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new PlusShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        // The base records its own state first; only the fraction is added here.
        if (rstate is PlusShapeRendererRestoreState state)
        {
            state.PlusHeight = plusheight;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        // Any other restore-state type returns once the base has handled it.
        if (rstate is not PlusShapeRendererRestoreState state)
        {
            return;
        }

        if (state.PlusHeight != plusheight)
        {
            MakeDirty(true);
        }
    }

    protected override bool SetObjectData(
        System.Runtime.Serialization.SerializationEntry entry,
        System.Runtime.Serialization.IFormatterConverter c,
        System.Runtime.Serialization.StreamingContext context)
    {
        // The base is tried first, so the fraction is read only from an entry the base did not
        // take.
        return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, nameof(this.plusheight), ref this.plusheight);
    }

    private sealed class PlusShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float PlusHeight { get; set; }
    }

    #endregion
}
