/*
 * A design-surface panel that holds child shapes and scrolls them vertically. It scrolls by moving
 * every child's Location rather than by drawing with an offset. AutoScrollPosition.Y is zero or
 * negative and records how far the content has been shifted up. The setter clamps each new
 * position against the bottom of the content, as measured by GetChildBounds. Child adds, removes
 * and moves, and moves of the panel itself, all end in RecalculateAutoScroll, which pulls content
 * back down when space opens below it. The panel's state is saved to XML and to binary
 * serialization, and the layer class draws the scroll bar and turns clicks on it into position
 * changes.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public abstract class ScrollableControl : Control, IScrollableControl
{
    /// <summary>
    /// Sets the shape's name to the Scroll resource text after the base initialization has run.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        name = Properties.Resources.Scroll;
    }

    /// <summary>
    /// Current scroll offset; Y is kept at zero or below by the AutoScrollPosition setter.
    /// </summary>
    private PointF autoscrollposition = new PointF(0, 0);
    /// <summary>
    /// Extra height added under each child's bounds, so that scrolling to the end leaves a 10-unit
    /// gap below the lowest child by default.
    /// </summary>
    private SizeF autoscrollmargin = new SizeF(0, 10);
    /// <summary>
    /// Panel Location captured in OnMoving; OnMoved compares against it to know how far to carry
    /// the children.
    /// </summary>
    private RectangleF movestartrect = RectangleF.Empty;

    protected ScrollableControl()
    {
    }

    /// <summary>
    /// Copy constructor that carries the margin and the current scroll offset over to the new
    /// instance.
    /// </summary>
    protected ScrollableControl(ScrollableControl other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        autoscrollmargin = other.autoscrollmargin;
        autoscrollposition = other.autoscrollposition;
    }

    protected ScrollableControl(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public override Size DefaultSize
    {
        get
        {
            return new Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);
        }
    }

    public override Enums.HorizontalAlign DefaultHorizontalAlign
    {
        get
        {
            return Enums.HorizontalAlign.Left;
        }
    }

    public override Enums.VerticalAlign DefaultVerticalAlign
    {
        get
        {
            return Enums.VerticalAlign.Top;
        }
    }

    protected override Type LayerType
    {
        get
        {
            return typeof(ScrollableControlLayer);
        }
    }

    protected override Autofit LegacyDefaultAutofit
    {
        get
        {
            return Autofit.AdjustHeight;
        }
    }

    protected override Autofit DefaultAutofit
    {
        get
        {
            return Autofit.Combined;
        }
    }

    public override bool SupportsStates
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Position values are negative when scrolled down; clicking the up button adds SmallChange,
    /// moving them back toward zero.
    /// </summary>
    public PointF AutoScrollPosition
    {
        get
        {
            return autoscrollposition;
        }
        set
        {
            if (autoscrollposition != value)
            {
                // The union covers the panel's own rectangle as well, so the content bottom is
                // never taken to be above the panel bottom.
                var child = GetChildBounds(childrenOnly: false);

                // Predicts where the content bottom would land after applying the Y change.
                var bottom = child.Bottom + (value.Y - autoscrollposition.Y);
                // Stops scrolling past the end. With the current Y at 0, the content bottom at 500
                // and the panel bottom at 300, a request for Y = -250 predicts a bottom of 250, so
                // Y is raised by 50 to -200.
                if (bottom < Bottom)
                {
                    value.Y += Bottom - bottom;
                }
                // Stops scrolling above the top of the content; X is not clamped.
                if (value.Y > 0)
                {
                    value.Y = 0;
                }

                // Compares again because the clamping may have undone the whole change.
                if (autoscrollposition != value)
                {
                    var dx = value.X - autoscrollposition.X;
                    var dy = value.Y - autoscrollposition.Y;
                    if (Slide != null)
                    {
                        // Batches the child moves into one slide update. Groups save their
                        // location first and are notified afterwards so their own members follow.
                        // The offset is stored even when there is no Slide and no child was moved.
                        using (Slide.BeginUpdate())
                        {
                            foreach (var s in Children.AsReadOnly())
                            {
                                var g = s as IGroup;
                                g?.Layer.SaveLocation();

                                var oldloc = s.Location;
                                var loc = new RectangleF(s.Left + dx, s.Top + dy, s.Width, s.Height);
                                s.Location = loc;

                                s.NotifyLocationChanged(oldloc, loc);
                                g?.NotifyMoved();
                            }
                        }
                    }
                    autoscrollposition = value;
                    Refresh();
                }
            }
        }
    }

    public SizeF AutoScrollMargin
    {
        get
        {
            return autoscrollmargin;
        }
        set
        {
            if (autoscrollmargin != value)
            {
                autoscrollmargin = value;
            }
        }
    }

    /// <summary>
    /// True when the content is scrolled or overflows the bottom by more than half a unit; the 0.5
    /// tolerance absorbs float rounding.
    /// </summary>
    public bool VScroll
    {
        get
        {
            var child = GetChildBounds(childrenOnly: false);
            return AutoScrollPosition != PointF.Empty || child.Bottom - Bottom > 0.5;
        }
    }

    /// <summary>
    /// With childrenOnly false the result starts from the panel's Location; otherwise it starts
    /// from an empty rectangle. Each child contributes its unrotated, normalized bounds with
    /// AutoScrollMargin.Height added below.
    /// </summary>
    private RectangleF GetChildBounds(bool childrenOnly)
    {
        var r = RectangleF.Empty;

        if (!childrenOnly)
        {
            r = Location;
        }

        foreach (var child in Children.AsReadOnly())
        {
            // children may be rotated
            // we need the non rotated coordinates
            var cr = child.Location.NormalizeRectangle();
            cr = cr.RotateRectangle(child.Rotation);

            cr.Height += AutoScrollMargin.Height;
            r = RectangleF.Union(r, cr);
        }

        return r;
    }

    protected override bool ExportText
    {
        get
        {
            return false;
        }
    }

    protected override void ExportVectorText(Bridgewater.Player.Objects.bwSlideBase slide, IImageContext imageContext,
        Player.IPlayerService service,
        Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj,
        Bridgewater.Player.Objects.Data.bwObjectData data)
    {
    }

    /// <summary>
    /// Picture and pattern fills take the control out of vector export.
    /// </summary>
    public override bool IsVectored
    {
        get
        {
            return base.IsVectored
                && Appearance.FillType != FillType.Picture
                && Appearance.FillType != FillType.Picture
                && Appearance.FillType != FillType.Pattern;
        }
    }

    internal protected override void Export(ExportShapeArgs args)
    {
        // Vector path: the control is rendered as a metafile into a vector shape, and the
        // resulting vector data becomes the stage object's background.
        if (IsVectored)
        {
            var slide = args.Slide;
            var service = args.Service;
            var stageObj = args.StageObject;

            var layer = new Bridgewater.Player.Objects.StageObjects.bwVectorShape(args.StageObject.DrawingTheme)
            {
            }

            ;

            ExportMetafile(slide, service, this,
                ShapeStateAdornment.None, string.Empty, UniqueKey, null, layer, PaintState.SimpleMaskRectangle);

            var vectorData = layer.GetVectorData(() => new Bridgewater.Player.Objects.Data.bwVectorData(), UniqueKey);

            stageObj.Background = new Bridgewater.Player.Objects.bwBackground(vectorData);
        }
        else
        {
            base.Export(args);
        }
    }

    /// <summary>
    /// Narrowed by the 19-unit scroll bar only while VScroll is true.
    /// </summary>
    public override RectangleF DisplayRectangle
    {
        get
        {
            var r = base.DisplayRectangle;
            if (VScroll)
            {
                r.Width -= ScrollableControlLayer.ScrollBarWidth;
            }

            return r;
        }
    }

    /// <summary>
    /// DrawLocation is grown by the stroke width unless the pen is outset, and narrowed by the
    /// scroll bar width when it is visible.
    /// </summary>
    public RectangleF ScrollableRectangle
    {
        get
        {
            var r = DrawLocation;

            if (Appearance != null && PenAlignment != System.Drawing.Drawing2D.PenAlignment.Outset)
            {
                var w = Appearance.StrokeWidthInPixels;
                r.Inflate(w, w);
            }
            if (VScroll)
            {
                r.Width -= ScrollableControlLayer.ScrollBarWidth;
            }
            return r;
        }
    }

    /// <summary>
    /// Full content extent in the scrolled coordinate space. The top is first clipped to the panel
    /// top, then moved up by the scrolled amount. With Top = 100, bounds starting at Y 100 with
    /// height 400, and AutoScrollPosition.Y = -150, the result starts at -50 with height 550.
    /// </summary>
    public RectangleF VirtualDisplayRectangle
    {
        get
        {
            var child = GetChildBounds(childrenOnly: false);

            if (child.Y < Top)
            {
                var d = Top - child.Y;
                child.Y += d;
                child.Height -= d;
            }

            child.Height += -AutoScrollPosition.Y;
            child.Y += AutoScrollPosition.Y;

            return child;
        }
    }

    public float SmallChange
    {
        get
        {
            return 10f;
        }
    }

    /// <summary>
    /// One page is the panel's own height.
    /// </summary>
    public float LargeChange
    {
        get
        {
            return Height;
        }
    }

    /// <summary>
    /// Uses the children alone. When their bottom sits above the panel bottom, Y is raised by the
    /// gap, and the setter then clamps it to zero. Refresh runs even when nothing changed.
    /// </summary>
    public void RecalculateAutoScroll()
    {
        var child = GetChildBounds(childrenOnly: true);

        if (child.Bottom < Bottom)
        {
            var d = Bottom - child.Bottom;
            var aspos = AutoScrollPosition;
            aspos.Y += d;
            AutoScrollPosition = aspos;
        }

        Refresh();
    }

    /// <summary>
    /// Rejects a resized shape unless it already belongs to this panel, and rejects any shape that
    /// is or contains a scrollable control. A state shape is tested by the location of the shape
    /// that owns its slide.
    /// </summary>
    public virtual bool ShapeIsContained(IShape shape, bool treatAsChild, MoveReason moveReason)
    {
        if (ShapeWasResized(shape) && !ReferenceEquals(shape.GetScrollableControl(), this))
        {
            return false;
        }

        if (HasScrollableChildren(shape))
        {
            return false;
        }

        var s = shape.Location;

        if (shape.IsStateShape)
        {
            s = ((IShapeState)shape.Slide).Shape.Location;
        }

        // Existing members, or shapes treated as members, count if they touch the panel-wide band
        // covering the whole virtual content height. Other shapes count only if their centre lies
        // inside the visible panel.
        if (treatAsChild || ReferenceEquals(shape.GetScrollableControl(), this))
        {
            var r = new RectangleF(Left, VirtualDisplayRectangle.Top, Width, VirtualDisplayRectangle.Height);
            if (r.IntersectsWith(s))
            {
                return true;
            }
        }
        else
        {
            if (Location.Contains(s.CenterPt()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A shape can join only if it is unlocked panel state permitting, not already here, not
    /// resized, and free of nested scrollable controls.
    /// </summary>
    protected bool CanAddShape(IShape s)
    {
        return
            !ReferenceEquals(s, this)
            && !ReferenceEquals(s.GetScrollableControl(), this)
            && !(s is IScrollableControl)
            && !Locked
            && !Hidden
            && !Children.Contains(s)
            && !ShapeWasResized(s)
            && !HasScrollableChildren(s);
    }

    /// <summary>
    /// Compares only sizes, so a pure move does not count as a resize.
    /// </summary>
    protected static bool ShapeWasResized(IShape s)
    {
        return
            s.Layer.OldLocation.Size != s.Layer.Location.Size;
    }

    /// <summary>
    /// Recursive: true if the shape or any descendant is a scrollable control.
    /// </summary>
    protected static bool HasScrollableChildren(IShape s)
    {
        if (s is IScrollableControl)
        {
            return true;
        }

        return s.Children.AsReadOnly().Any(HasScrollableChildren);
    }

    public void ScrollShapeIntoView(IShape shape, bool force)
    {
        ScrollRectIntoView(shape.Location, force);
    }

    /// <summary>
    /// A rectangle taller than the view that spans both edges is left alone. Without force,
    /// scrolling happens only when the rectangle is entirely outside the view.
    /// </summary>
    public void ScrollRectIntoView(RectangleF rect, bool force)
    {
        var dbottom = rect.Bottom - Bottom;
        var dtop = rect.Top - Top;

        if (rect.Top < Top && rect.Bottom > Bottom)
        {
            return;
        }

        // Aligns the rectangle's bottom with the panel's bottom. With Bottom at 300 and the
        // rectangle bottom at 380, Y drops by 80.
        if (dbottom > 0)
        {
            if (force || rect.Top > Bottom)
            {
                AutoScrollPosition = new PointF(AutoScrollPosition.X, AutoScrollPosition.Y - dbottom);
            }
        }
        else
        if (dtop < 0)
        {
            if (force || rect.Bottom < Top)
            {
                AutoScrollPosition = new PointF(AutoScrollPosition.X, AutoScrollPosition.Y - dtop);
            }
        }
    }

    public override bool HasChildren
    {
        get
        {
            var ch = Children;
            return ch != null && ch.Count > 0;
        }
    }

    public override IList<Zaldaren.Timeline.Interfaces.Model.ITime> GetChildrenAsITime()
    {
        return Children.OfType<Zaldaren.Timeline.Interfaces.Model.ITime>().ToList();
    }

    /// <summary>
    /// Legacy AdjustHeight autofit is switched to Combined; other autofit values are left
    /// unchanged.
    /// </summary>
    public override void MakeUpgradable()
    {
        if (Autofit == Autofit.AdjustHeight)
        {
            Autofit = Autofit.Combined;
        }
    }

    public override bool IsAutofitUpgradable => true;

    private void Refresh()
    {
        MakeDirty(true);
    }

    /// <summary>
    /// For each child whose location differs from its saved old location, the child is pulled back
    /// within horizontal reach and, if selected, scrolled into view without forcing. The scroll is
    /// then recalculated once for all of them.
    /// </summary>
    protected override void OnChildMoved(ShapeMoveEventArgs e)
    {
        base.OnChildMoved(e);

        bool anyresized = false;

        foreach (var s in e.Shapes)
        {
            if (s.Location != s.Layer.OldLocation)
            {
                anyresized = true;

                EnsureChildFits(s);

                if (s.Selected)
                {
                    ScrollShapeIntoView(s, false);
                }
            }
        }
        if (anyresized)
        {
            RecalculateAutoScroll();
        }
    }

    /// <summary>
    /// A shape wholly to the right of the scrollable area, or wholly to the left of the panel, is
    /// moved so that 10 units remain inside. With Left = 100 and width 50, X becomes 60, leaving
    /// its right edge at 110. State shapes are not moved.
    /// </summary>
    protected void EnsureChildFits(IShape s)
    {
        if (!s.IsStateShape)
        {
            var r = s.Location;

            if (r.Left > ScrollableRectangle.Right)
            {
                r.X = ScrollableRectangle.Right - 10;
            }
            else
            if (r.Right < Left)
            {
                r.X = Left - r.Width + 10;
            }
            s.Location = r;
        }
    }

    protected override void OnChildAdded(ShapeEventArgs e)
    {
        base.OnChildAdded(e);

        RecalculateAutoScroll();
    }

    protected override void OnChildRemoved(ShapeEventArgs e)
    {
        base.OnChildRemoved(e);

        RecalculateAutoScroll();
    }

    public override bool AllowsZOrderChanges => true;

    public override void OnMoving(MoveReason moveReason)
    {
        base.OnMoving(moveReason);

        movestartrect = Location;
    }

    /// <summary>
    /// Skipped during undo or redo. Otherwise the children are carried along, the scroll is
    /// rechecked, and the start rectangle is reset so a later move measures from the new place.
    /// </summary>
    protected override void OnMoved(EventArgs e)
    {
        base.OnMoved(e);

        // move child shapes with us
        if (!UndoManager.IsUndoingOrRedoing)
        {
            MoveChildrenAfterMoved();
            RecalculateAutoScroll();
            movestartrect = Location;
        }
    }

    /// <summary>
    /// Each child moves by the panel's displacement: the new Left and Top minus the start ones.
    /// Every child and its descendants are added to one undo group before they move.
    /// </summary>
    protected virtual void MoveChildrenAfterMoved()
    {
        var dx = movestartrect.Left - Location.Left;
        var dy = movestartrect.Top - Location.Top;

        using IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.MovePanel);
        foreach (var s in Children.AsReadOnly())
        {
            AddShapeToUndoGroup(s, undoGroup);

            var g = s as IGroup;
            g?.Layer.SaveLocation();

            var loc = s.Location;
            loc.X -= dx;
            loc.Y -= dy;
            s.Location = loc;

            if (g != null)
            {
                g.NotifyMoved();
            }

            EnsureChildFits(s);
        }
    }

    /// <summary>
    /// Walks the whole subtree so nested members are recorded as well.
    /// </summary>
    private static void AddShapeToUndoGroup(IShape s, IUndoGroup undoGroup)
    {
        undoGroup.Add(s);

        foreach (var c in s.Children.AsReadOnly())
        {
            AddShapeToUndoGroup(c, undoGroup);
        }
    }

    /// <summary>
    /// Detaches every child from both the Children list and the Shapes collection when the panel
    /// goes away.
    /// </summary>
    protected override void OnRemoved(EventArgs e)
    {
        base.OnRemoved(e);

        foreach (var s in Children.AsReadOnly())
        {
            Children.Remove(s);
            Shapes.Remove(s);
        }
    }

    /// <summary>
    /// Appends the margin and the scroll offset under the autoScrollMrgn and autoScrollPos element
    /// names, which ReadXElement expects.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xe = base.CreateXElement(writer);

        xe.Add(
            autoscrollmargin.CreateXElement("autoScrollMrgn"),
            autoscrollposition.CreateXElement("autoScrollPos")
            );

        return xe;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        autoscrollmargin = xelement.Element("autoScrollMrgn").ToSizeF();
        autoscrollposition = xelement.Element("autoScrollPos").ToPointF();
    }

    protected ScrollableControl(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
        base(info, context)
    {
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("autoscrollmargin", autoscrollmargin);
        info.AddValue("autoscrollposition", autoscrollposition);
    }

    /// <summary>
    /// The base class gets first claim on each entry; true means the entry was consumed by one of
    /// the handlers.
    /// </summary>
    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;

        if (Zaldaren.Runtime.Serialization.Serialization.GetSizeF(entry, c, "autoscrollmargin", ref autoscrollmargin)) return true;
        if (Zaldaren.Runtime.Serialization.Serialization.GetPointF(entry, c, "autoscrollposition", ref autoscrollposition)) return true;

        return false;
    }
}
