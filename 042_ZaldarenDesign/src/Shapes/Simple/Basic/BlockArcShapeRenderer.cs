/*
 * Renders a block arc: a band between an outer elliptical arc over the bounds and an inner arc
 * over the bounds shrunk on every side by Radius times the smaller side. Radius is a fraction held
 * between 0 and 0.5. It is saved to and loaded from XML, binary serialization and undo restore
 * state. Dragging the second angle handle lets the base class move the angle and also recomputes
 * Radius from how far the handle is from the center. AddToPath builds the outline, and
 * OnPaintAppearance fills, outlines, transforms and stores it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class BlockArcShapeRenderer : ArcDrawingShapeRenderer, IBlockArcShapeRenderer
{
    public new const string LocalName = "blockArc";

    /// <summary>
    /// Fraction of the smaller side of the normalized bounds by which the inner arc is inset; a new
    /// renderer starts at a quarter.
    /// </summary>
    private float radius;

    protected override XName XName => LocalName;

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element.Add(new XAttribute("radius", radius));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Casting the attribute to float throws if the element has no "radius" attribute, so
        // loading needs what CreateXElement wrote.
        radius = (float)xelement.Attribute("radius");
    }

    public BlockArcShapeRenderer(IShape shape) : base(shape)
    {
        // Defaults for a new shape: first angle 180, second angle 0, inner arc inset by a quarter
        // of the smaller side.
        angleOne = 180;
        angleTwo = 0;
        radius = .25f;
    }

    public BlockArcShapeRenderer(BlockArcShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        radius = other.radius;
    }

    public BlockArcShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public float Radius
    {
        get
        {
            // While this renderer has no vertex edits of its own (VertexSet false), the
            // placeholder renderer's radius is shown instead; the setter sets VertexSet, so after
            // an edit the own field is always used.
            float v = radius;
            if (!VertexSet && PlaceholderRenderer is BlockArcShapeRenderer s)
                v = s.radius;
            return v;
        }
        set
        {
            // Constrain holds value within 0 to 0.5 before it is stored.
            value = value.Constrain(0, 0.5f);
            // Only a real change is recorded: it joins the same undo grouping as angle-two edits,
            // so one drag gives one undo step.
            if (radius != value)
            {
                angleTwoHistory = BeginOrAppendToUndoGrouping(angleTwoHistory, Properties.Resources.ResizeObject);
                radius = value;
                VertexSet = true;
                MakeDirty();
            }
        }
    }

    // Determines relative dimension of specified rectangle.
    static private float GetRelativeDimension(RectangleF bounds)
    {
        // Normalizing makes flipped bounds count by magnitude, e.g. 200 by -100 gives 100.
        RectangleF r = bounds.NormalizeRectangle();
        return Math.Min(r.Width, r.Height);
    }

    protected override PointF GetAnglePointCore(RectangleF bounds, AngleType angleType)
    {
        if (angleType == AngleType.AngleTwo)
        {
            // The angle-two handle sits on the inner arc: with bounds 200x100 and Radius 0.25, d
            // is 25 and the rectangle becomes 150x50. The sign follows each dimension, so negative
            // (flipped) sizes also shrink toward zero.
            float d = Radius * GetRelativeDimension(bounds);
            float x = bounds.Width < 0 ? d : -d;
            float y = bounds.Height < 0 ? d : -d;
            bounds.Inflate(x, y);
        }
        return base.GetAnglePointCore(bounds, angleType);
    }

    // Dirty hack (only kinda suitable)
    // http://forums.codeguru.com/showthread.php?t=348759
    // http://www.codeproject.com/KB/recipes/iterativesolver.aspx    
    private float GetRadiusFromHandlePos(RectangleF r, PointF p)
    {
        // Inverse of the inset: with bounds 200x100, a handle 25 from the center gives 0.5 -
        // 25/100 = 0.25. It measures straight distance, not position on the ellipse, and the
        // Radius setter clamps the result to 0..0.5.
        PointF center = r.CenterPt();
        float d = Math.Abs(p.Distance(center));
        return 0.5f - d / GetRelativeDimension(r);
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        // The base class updates the angle first; the radius changes only during an angle-two
        // drag.
        base.SetHandlePos(r, p);
        if (GetState(STATE_DRAGGINGANGLETWO))
            Radius = GetRadiusFromHandlePos(r, p);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = bounds.NormalizeRectangle();
        // If the end angle is below the start, 360 is added so the sweep is positive, e.g. 300 and
        // 60 become 300 and 420, a sweep of 120.
        float a0 = AngleOne.NormalizeAngle();
        float a1 = AngleTwo.NormalizeAngle();
        if (a1 < a0)
            a1 += 360;
        float a2 = a1 - a0;
        // A zero sweep or zero-sized bounds adds nothing, so OnPaintAppearance finds no points to
        // draw.
        if (a2 != 0 && r.Width != 0 && r.Height != 0)
        {
            // Each flip mirrors both angles and reverses the sweep; flipping both axes restores
            // the sweep's sign.
            if (bounds.Height < 0)
            {
                a0 = a0.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
                a1 = a1.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
                a2 *= -1;
            }
            if (bounds.Width < 0)
            {
                a0 = a0.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
                a1 = a1.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
                a2 *= -1;
            }
            path.AddArc(r, a0, a2);

            float ncRadius = Radius;
            // At Radius 0.5 the smaller side of the inner rectangle reaches zero, so the inner arc
            // is skipped and only the outer arc is closed.
            float d = -GetRelativeDimension(r) * ncRadius;
            r.Inflate(d, d);

            if (r.Width > 0 && r.Height > 0)
            {
                // The inner arc runs from the end angle back over the same sweep, so the outline
                // goes out along the outer arc and back along the inner one as one closed figure.
                path.AddArc(r, a1, -a2);
            }
            path.CloseAllFigures();
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // Fill and outline happen before TransformPath, and SetPath stores the path even when it
        // is empty.
        GraphicsPath path = new();
        AddToPath(path, e.Bounds);
        if (path.PointCount > 0)
        {
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
        }
        SetPath(path);
    }

    #region Serialization

    private BlockArcShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // Key must match the "radius" name that SetObjectData looks for.
        info.AddValue("radius", radius);
    }

    #endregion

    #region RestoreState

    /// <summary>
    /// Carries the radius alongside the base arc state so OnRestored can compare it with the
    /// current value.
    /// </summary>
    private sealed class BlockArcShapeRendererRestoreState : ArcDrawingShapeRendererRestoreState
    {
        public float Radius { get; set; }
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new BlockArcShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is BlockArcShapeRendererRestoreState rs)
        {
            rs.Radius = radius;
        }
    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is BlockArcShapeRendererRestoreState rs)
        {
            // Marks the renderer dirty only when the saved radius differs from the current field.
            if (rs.Radius != radius)
            {
                MakeDirty();
            }
        }
    }

    #endregion

    #region Save and Load

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Short-circuits: entries the base class takes are not checked against "radius".
        return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, "radius", ref radius);
    }

    #endregion

}
