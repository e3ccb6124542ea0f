/*
 * Renders a not-equal sign as one polygon: two horizontal bars with a gap between them, crossed by
 * a tilted slash as wide as a bar is thick. Three fractions drive it: bar thickness as a share of
 * half the height, gap as a share of the full height, and a tilt factor. Each setter clamps its
 * value against the others, records undo and marks the shape dirty. Handles on the left, right and
 * top edges are placed from these fractions, and SetHandlePos maps a dragged point back with the
 * inverse formulas. The values persist as XML attributes, ISerializable entries and restore
 * states.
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

[Serializable]
public sealed class NotEqualShapeRenderer : DrawingShapeRenderer, INotEqualShapeRenderer
{
    /// <summary>
    /// Thickness of each bar as a fraction of half the bounds height; the setter keeps it at most 1
    /// - spaceheight.
    /// </summary>
    internal float notequalheight  = 0.5f;
    /// <summary>
    /// Gap between the bars as a fraction of the full bounds height; the setter keeps it at most 1
    /// - notequalheight.
    /// </summary>
    internal float spaceheight     = 0.125f;
    /// <summary>
    /// Tilt factor of the slash; drawing rotates the slash by -30 times this value.
    /// </summary>
    internal float slashangle      = -0.5f;
    /// <summary>
    /// Each group is kept between edits, so repeated changes to one value, as in a drag, pass the
    /// same group back to BeginOrAppendToUndoGrouping until Commit clears it.
    /// </summary>
    private  IUndoGroup notequalheighthistory;
    private  IUndoGroup spaceheighthistory;
    private  IUndoGroup slashanglehistory;

    /// <summary>
    /// Distinct bit values, so HandleContains can set each dragging flag on its own and
    /// SetHandlePos can test each one.
    /// </summary>
    private const int StateDraggingNotEqualHeight = 1;
    private const int StateDraggingSpaceHeight    = 2;
    private const int StateDraggingSlashAngle     = 4;
    public const string LocalName = "notEqual";

    public NotEqualShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    /// <summary>
    /// Copies only the three shape values; the copy starts with no undo groups.
    /// </summary>
    public NotEqualShapeRenderer(NotEqualShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        notequalheight = other.notequalheight;
        spaceheight = other.spaceheight;
        slashangle = other.slashangle;
    }

    protected override XName XName => LocalName;


    public NotEqualShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Adds the three values to the element built by the base, as attributes notEqH, spaceH and
    /// angle.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xroot = base.CreateXElement(writer);
        xroot.Add(
            new XAttribute("notEqH", notequalheight),
            new XAttribute("spaceH", spaceheight),
            new XAttribute("angle", slashangle));
        return xroot;
    }

    /// <summary>
    /// The explicit float conversion of XAttribute throws when an attribute is absent, so all three
    /// must be present.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        this.notequalheight = (float)xelement.Attribute("notEqH");
        this.spaceheight = (float)xelement.Attribute("spaceH");
        this.slashangle = (float)xelement.Attribute("angle");
    }

    /// <summary>
    /// Clearing the groups makes the next change to any value open a new undo group instead of
    /// appending to the committed one.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        notequalheighthistory = null;
        spaceheighthistory = null;
        slashanglehistory = null;
    }

    /// <summary>
    /// The setter clamps to 0..(1 - spaceheight) before comparing, so a value already at the limit
    /// adds no undo step. A real change also sets VertexSet, which stops GetNotEqualHeight from
    /// using the placeholder's value.
    /// </summary>
    public float NotEqualHeight
    {
        get => GetNotEqualHeight(Bounds);
        set
        {
            var max = GetMinNotEqualHeight();
            MathEx.Constrain(ref value, 0, max);

            if (this.notequalheight != value)
            {
                notequalheighthistory = BeginOrAppendToUndoGrouping(notequalheighthistory, Properties.Resources.ResizeObject);
                this.notequalheight = value;
                VertexSet = true;
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Upper bound for the bar fraction, e.g. 0.875 when spaceheight is 0.125.
    /// </summary>
    private float GetMinNotEqualHeight()
    {
        return 1 - spaceheight;
    }

    /// <summary>
    /// While VertexSet is false and the placeholder is a not-equal renderer, its stored fraction is
    /// used; either way the result is capped at 1 - spaceheight.
    /// </summary>
    public float GetNotEqualHeight(RectangleF bounds)
    {
        var max = GetMinNotEqualHeight();
        var height = notequalheight;

        if (!VertexSet && PlaceholderRenderer is NotEqualShapeRenderer renderer)
        {
            height = renderer.notequalheight;
        }

        return Math.Min(height, max);
    }


    /// <summary>
    /// The setter clamps to 0..(1 - notequalheight) and records undo only when the clamped value
    /// differs.
    /// </summary>
    public float SpaceHeight
    {
        get => GetSpaceHeight(Bounds);
        set
        {
            var max = GetMinSpaceHeight();
            MathEx.Constrain(ref value, 0, max);

            if (this.spaceheight != value)
            {
                spaceheighthistory = BeginOrAppendToUndoGrouping(spaceheighthistory, Properties.Resources.ResizeObject);
                this.spaceheight = value;
                MakeDirty(true);
            }
        }
    }

    private float GetMinSpaceHeight()
    {
        return 1 - this.notequalheight;
    }


    /// <summary>
    /// Returns the stored gap capped at 1 - notequalheight, with no placeholder fallback.
    /// </summary>
    public float GetSpaceHeight(RectangleF bounds)
    {
        var max = GetMinSpaceHeight();
        return Math.Min(spaceheight, max);
    }

    /// <summary>
    /// The range is symmetric: with spaceheight 0.125 the limit is 0.875 / 1.4 = 0.625, so values
    /// are clamped to -0.625..0.625.
    /// </summary>
    public float SlashAngle
    {
        get => GetSlashAngle(Bounds);
        set
        {
            var max = GetMinSlashAngle(Bounds);
            var min = -max;

            MathEx.Constrain(ref value, min, max);

            if (slashangle != value)
            {
                slashanglehistory = BeginOrAppendToUndoGrouping(slashanglehistory, Properties.Resources.ResizeObject);
                this.slashangle = value;
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// The tilt limit comes from the bar bound: (1 - spaceheight) / 1.4.
    /// </summary>
    public float GetMinSlashAngle(RectangleF bounds)
    {
        return GetMinNotEqualHeight() / 1.4f;
    }

    /// <summary>
    /// Only the upper limit is applied here; the setter also enforces the lower one.
    /// </summary>
    public float GetSlashAngle(RectangleF bounds)
    {
        var max = GetMinSlashAngle(bounds);
        return Math.Min(slashangle, max);
    }

    private PointF NotEqualHeightCore => GetNotEqualHeightCore(Layer.DrawLocation);

    /// <summary>
    /// The bar handle sits on the left edge, above the gap handle by the bar thickness in pixels.
    /// For top 0, height 100, gap 0.125 and bar 0.5, the gap handle is at y 43.75 and this one at
    /// 43.75 - 0.5 × 50 = 18.75, the top of the upper bar.
    /// </summary>
    private PointF GetNotEqualHeightCore(RectangleF bounds)
    {
        var r = bounds;
        var pp = GetSpaceHeightCore(bounds);

        var height = r.Height / 2;
        var height2 = GetNotEqualHeight(r) * height;

        return new PointF(r.Left, pp.Y - height2);
    }

    /// <summary>
    /// A 12 by 12 hit box centred on the rounded handle point; the other two handles use the same
    /// size.
    /// </summary>
    private Rectangle NotEqualHeightRectangle
    {
        get
        {
            var p = Point.Round(NotEqualHeightCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    private PointF SpaceHeightCore => GetSpaceHeightCore(Layer.DrawLocation);
    /// <summary>
    /// The right-edge handle marks the top of the gap: the centre minus half the gap in pixels,
    /// e.g. 50 - 12.5 / 2 = 43.75 for height 100 and gap 0.125.
    /// </summary>
    private PointF GetSpaceHeightCore(RectangleF bounds)
    {
        var r = bounds;
        var height = GetSpaceHeight(r) * r.Height;
        return new PointF(r.Right, (r.Top + r.Height / 2) - height / 2);
    }

    private Rectangle SpaceHeightRectangle
    {
        get
        {
            var p = Point.Round(SpaceHeightCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    private PointF SlashAngleCore => GetSlashAngleCore(Layer.DrawLocation);

    private PointF GetSlashAngleCore(RectangleF bounds)
    {
        var r = bounds;
        var width = GetSlashAngle(r) * r.Width;
        // The tilt handle sits on the top edge, shifted from the centre by the tilt times half the
        // width.
        return new PointF(r.Left + r.Width / 2 - width / 2, r.Top);
    }

    private Rectangle SlashAngleRectangle
    {
        get
        {
            var p = Point.Round(SlashAngleCore);
            return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    /// <summary>
    /// Handles come in the order bar, gap, slash, computed against the given bounds rather than
    /// Layer.DrawLocation.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return new PointF[] { GetNotEqualHeightCore(r), GetSpaceHeightCore(r), GetSlashAngleCore(r) };
    }

    /// <summary>
    /// Hit-tests all three boxes. During a drag each dragging flag is set or cleared to match its
    /// own hit, so overlapping boxes can mark more than one handle.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        var h1 = NotEqualHeightRectangle.Contains(x, y);
        var h2 = SpaceHeightRectangle.Contains(x, y);
        var h3 = SlashAngleRectangle.Contains(x, y);

        if (h1 || h2 || h3)
        {
            if (this.state == STATE_DRAGGING)
            {
                SetState(StateDraggingNotEqualHeight, h1);
                SetState(StateDraggingSpaceHeight, h2);
                SetState(StateDraggingSlashAngle, h3);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each branch inverts the matching handle formula. For example, dragging the slash handle to x
    /// 75 in bounds from 0 to 200 gives (100 - 75) / 100 = 0.25. The bar branch runs first, so when
    /// both flags are set the bar is clamped against the old gap.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(StateDraggingNotEqualHeight))
        {
            var r1 = GetSpaceHeightCore(r);
            var r2 = r.Height / 2;
            // The pixel distance above the gap handle is divided by half the height, and the
            // setter clamps the result.
            NotEqualHeight = (r1.Y - p.Y) / r2;
        }
        if (GetState(StateDraggingSpaceHeight))
        {
            var r2 = r.Height / 2;
            // Solves y = top + (height / 2)(1 - gap) for the gap.
            SpaceHeight = 1 - (p.Y - r.Top) / r2;
        }
        if (GetState(StateDraggingSlashAngle))
        {
            var r1 = r.Left + r.Width / 2;
            var r2 = r.Width / 2;

            SlashAngle = (r1 - p.X) / r2;
        }
    }

    /// <summary>
    /// eh and sh arrive in pixels, and offset centres the gap vertically. For height 100, eh 25 and
    /// sh 12.5, offset is 50 - 31.25 = 18.75, so the bars span 18.75..43.75 and 56.25..81.25 from
    /// the top. Each bar is inset by 14.5% of the width on both sides.
    /// </summary>
    private void AddPolygon(GraphicsPath path, RectangleF r, float eh, float sh)
    {
        var offset = (r.Height / 2) - (eh + sh / 2);
        var xoffset = r.Width * (float)0.145;
        var x = r.Left + r.Width / 2;
        // A full-height vertical strip, as wide as a bar and centred horizontally; rotating its
        // corners about the centre forms the slash.
        var ehr = new RectangleF(x - eh / 2, r.Top, eh, r.Height);
        var center = new PointF(ehr.Left + ehr.Width / 2, ehr.Top + ehr.Height / 2);
        var points = ImagingHelper.RotateRectangle(ehr, center, -30 * GetSlashAngle(r));
        // Corner pairs 0-3 and 1-2 serve as the two long edges of the slash.
        var line1 = new[] { points[0], points[3] };
        var line2 = new[] { points[1], points[2] };
        var line3 = new[] { new PointF(r.Left + xoffset, r.Top + offset), new PointF(r.Right - xoffset, r.Top + offset) };
        var line4 = new[] { new PointF(r.Left + xoffset, r.Top + offset + eh), new PointF(r.Right - xoffset, r.Top + offset + eh) };
        var line5 = new[] { new PointF(r.Left + xoffset, r.Bottom - (offset + eh)), new PointF(r.Right - xoffset, r.Bottom - (offset + eh)) };
        var line6 = new[] { new PointF(r.Left + xoffset, r.Bottom - offset), new PointF(r.Right - xoffset, r.Bottom - offset) };
        // Stores where each slash edge crosses the top and bottom lines of both bars: indices 0-3
        // for line1 and 4-7 for line2, each in top-to-bottom order.
        PointF[] intersects = new PointF[8];
        ImagingHelper.LineIntersect(new[] { line1[0], line1[1], line3[0], line3[1] }, ref intersects[0]);
        ImagingHelper.LineIntersect(new[] { line1[0], line1[1], line4[0], line4[1] }, ref intersects[1]);
        ImagingHelper.LineIntersect(new[] { line1[0], line1[1], line5[0], line5[1] }, ref intersects[2]);
        ImagingHelper.LineIntersect(new[] { line1[0], line1[1], line6[0], line6[1] }, ref intersects[3]);

        ImagingHelper.LineIntersect(new[] { line2[0], line2[1], line3[0], line3[1] }, ref intersects[4]);
        ImagingHelper.LineIntersect(new[] { line2[0], line2[1], line4[0], line4[1] }, ref intersects[5]);
        ImagingHelper.LineIntersect(new[] { line2[0], line2[1], line5[0], line5[1] }, ref intersects[6]);
        ImagingHelper.LineIntersect(new[] { line2[0], line2[1], line6[0], line6[1] }, ref intersects[7]);
        // Walks down the line1 side, stepping out around each bar end, then back up the line2
        // side, so slash and bars merge into one 20-point outline.
        path.AddPolygon(
        [
            line1[0], intersects[0], line3[0], line4[0], intersects[1],intersects[2],line5[0],line6[0],
            intersects[3],line1[1],line2[1],intersects[7],line6[1],line5[1],intersects[6],intersects[5],
            line4[1],line3[1],intersects[4],line2[0]
        ]);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // A rectangle with zero width or height adds nothing to the path.
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);

        if (r.Width == 0 || r.Height == 0)
        {
            return;
        }

        float eh = GetNotEqualHeight(r),
              sh = GetSpaceHeight(r);
        // The bar fraction applies to half the height and the gap fraction to the full height;
        // AddPolygon works in pixels.
        var eh2 = (r.Height / 2) * eh;
        var sh2 = r.Height * sh;

        AddPolygon(path, r, eh2, sh2);
        Warp(path, bounds, r);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // SetPath runs in every case, so bounds with no area leave an empty path stored.
        GraphicsPath path = new GraphicsPath();
        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        if (r.Width != 0 && r.Height != 0)
        {
            AddToPath(path, e.Bounds);
            FillAndOutlinePath(e, path, r);
            TransformPath(path, e.Bounds);
        }
        SetPath(path);
    }

    #region Serialization

    private NotEqualShapeRenderer(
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

        // Entries are named after the fields, the same names SetObjectData looks up.
        info.AddValue(nameof(notequalheight), notequalheight);
        info.AddValue(nameof(spaceheight), spaceheight);
        info.AddValue(nameof(slashangle), slashangle);
    }

    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new NotEqualShapeRendererRestoreState();
    }

    /// <summary>
    /// Records the raw fields, not the clamped getter values.
    /// </summary>
    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);
        if (rstate is NotEqualShapeRendererRestoreState state)
        {
            state.NotEqualHeight = notequalheight;
            state.SpaceHeight = spaceheight;
            state.SlashAngle = slashangle;
        }
    }

    /// <summary>
    /// Marks the shape dirty only when a saved value differs from the current field.
    /// </summary>
    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);
        if (rstate is NotEqualShapeRendererRestoreState state)
        {
            if (state.NotEqualHeight != notequalheight ||
                state.SpaceHeight != spaceheight ||
                state.SlashAngle != slashangle)
            {
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// The || chain stops at the first call that returns true, so the base tries each entry first,
    /// then each field by name.
    /// </summary>
    protected override bool SetObjectData(
        System.Runtime.Serialization.SerializationEntry entry,
        System.Runtime.Serialization.IFormatterConverter c,
        System.Runtime.Serialization.StreamingContext context)
    {
        return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, nameof(this.notequalheight), ref this.notequalheight) ||
            Serialization.GetSingle(entry, c, nameof(this.spaceheight), ref this.spaceheight) ||
            Serialization.GetSingle(entry, c, nameof(this.slashangle), ref this.slashangle);
    }

    /// <summary>
    /// Holds the three shape values between SaveRestorePoint and OnRestored.
    /// </summary>
    private sealed class NotEqualShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float NotEqualHeight { get; set; }
        public float SpaceHeight { get; set; }
        public float SlashAngle { get; set; }
    }

    #endregion
}
