/*
 * Scrolls child shapes vertically inside a control by moving the children themselves, while
 * AutoScrollPosition records the total offset. The scroll position is clamped to Y ≤ 0, and the
 * content bottom may not rise above the control's Bottom. GetChildBounds supplies the content
 * extent for that clamp, for VScroll and for VirtualDisplayRectangle. Adding, removing or moving a
 * child, or moving the control, ends in RecalculateAutoScroll, which pulls content back down when
 * there is empty space below it. OnMoving stores the start rectangle, and OnMoved uses it to shift
 * every child by the same delta inside an undo group.
 */
namespace Zaldaren.Design.DataModel.Shapes.Controls;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System.Collections;
using Zaldaren.Globalization;
using Zaldaren.Licensing;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Accessibility;
using HorizontalAlign = Zaldaren.DataModel.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.DataModel.Enums.VerticalAlign;

[Serializable]
public abstract class ScrollableControl<TModel> : Control<TModel>, IScrollableControl, IScrollableControlPrivateData
    where TModel : PanelShapeModel, new()
{
    /// <summary>
    /// The control's location when a move began. It is set in OnMoving and again after OnMoved, and
    /// MoveChildrenAfterMoved reads it to get the move delta.
    /// </summary>
    private RectangleF movestartrect = RectangleF.Empty;

    protected ScrollableControl(TModel model) : base(model)
    {
    }

    protected ScrollableControl(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Older data defaults to WidthOnly, while new shapes default to None; MakeUpgradable converts
    /// the first to the second.
    /// </summary>
    protected override Autofit LegacyDefaultAutofit => Autofit.WidthOnly;

    protected override Autofit DefaultAutofit => Autofit.None;

    public override bool SupportsStates => false;

    protected override void InitializeShape()
    {
        base.InitializeShape();
        Model.Name = Resources.Scroll;
    }

    public override Size DefaultSize => new Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);

    public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Left;

    public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Top;

    protected override Type LayerType => typeof(ScrollableControlLayer);

    /// <summary>
    /// A nasty hack to allow the read of the application to get a read-write access to the private member.
    /// </summary>
    void IScrollableControlPrivateData.SetAutoScrollPosition(PointF autoScrollPosition)
    {
        // Writes the model directly, skipping the clamping and child moves done by the
        // AutoScrollPosition setter.
        Model.AutoScrollPosition.Value = autoScrollPosition;
    }

    public PointF AutoScrollPosition
    {
        get => Model.AutoScrollPosition;
        // Clamp example: Bottom 400, content bottom 600, current Y 0, requested Y -300. Then
        // newBottom = 300 < 400, so Y becomes -200. The bounds include the control's own Location,
        // so when the content fits, any negative request is pushed back to 0.
        set
        {
            if (Model.AutoScrollPosition == value)
            {
                return;
            }

            var totalBounds = GetChildBounds(false);
            var newBottom = totalBounds.Bottom + (value.Y - Model.AutoScrollPosition.Y);
            if (newBottom < Bottom)
            {
                value.Y += Bottom - newBottom;
            }
            if (value.Y > 0)
            {
                value.Y = 0;
            }
            // Checked again because clamping can land on the current value, in which case no child
            // moves.
            if (Model.AutoScrollPosition == value)
            {
                return;
            }

            // X is moved by its delta too, although only Y is clamped.
            var deltaX = value.X - Model.AutoScrollPosition.X;
            var deltaY = value.Y - Model.AutoScrollPosition.Y;

            // Suspend History
            if (Slide != null)
            {
                using (Slide.BeginUpdate())
                {
                    foreach (IShape child in Children.AsReadOnly())
                    {
                        // save locations for child group so that they can be undone properly.
                        var childGroup = child as IGroup;
                        if (childGroup != null)
                        {
                            // Group locations are saved before the move and NotifyMoved is raised
                            // after it, matching MoveChildrenAfterMoved.
                            childGroup.Layer.SaveLocation();
                        }

                        var oldLoc = child.Location;
                        var newLoc = new RectangleF(child.Left + deltaX, child.Top + deltaY, child.Width, child.Height);
                        child.Location = newLoc;
                        child.NotifyLocationChanged(oldLoc, newLoc);

                        if (childGroup != null)
                        {
                            childGroup.NotifyMoved();
                        }
                    }
                }
            }

            // Set The Position
            Model.AutoScrollPosition.Value = value;
            Refresh();
        }
    }

    public SizeF AutoScrollMargin
    {
        get => Model.AutoScrollMargin;
        set => Model.AutoScrollMargin.Value = value;
    }

    /// <summary>
    /// Gets a value indicating whether the vertical scroll bar is shown.
    /// </summary>
    public bool VScroll
    {
        get
        {
            var bounds = GetChildBounds(false);
            // Shown while scrolled at all, or when the content overhangs Bottom by more than 0.5.
            return AutoScrollPosition != PointF.Empty || bounds.Bottom - Bottom > 0.5;
        }
    }

    /// <summary>
    /// Starts from the control's Location unless childrenOnly is set. Each child is normalised,
    /// rotated to its bounding box and extended by the margin height, then unioned in.
    /// </summary>
    private RectangleF GetChildBounds(bool childrenOnly)
    {
        var bounds = RectangleF.Empty;

        if (!childrenOnly)
        {
            bounds = Location;
        }

        foreach (IShape child in Children.AsReadOnly())
        {
            var loc = ImagingHelper.NormalizeRectangle(child.Location);
            loc = ImagingHelper.RotateRectangle(loc, child.Rotation);
            loc.Height += AutoScrollMargin.Height;
            bounds = RectangleF.Union(bounds, loc);
        }
        return bounds;
    }

    protected override bool ExportText => false;

    protected override void ExportVectorText(bwSlideBase slide, IImageContext imageContext, Zaldaren.Player.IPlayerService service, bwStageObject stageObj, bwObjectData data)
    { }

    /// <summary>
    /// Gradient and picture-texture fills turn off vector export even when the base allows it.
    /// </summary>
    public override bool IsVectored => base.IsVectored && Appearance.FillType != FillType.LinearGradient &&
                                       Appearance.FillType != FillType.PictureTexture && Appearance.FillType != FillType.RadialGradient;

    protected internal override RectangleF Export(bwSlideBase slide, Zaldaren.Player.IPlayerService service, string fileName, bwStageObject stageObj, object context)
    {
        if (IsVectored)
        {
            // Note we have to build a custom vector object of every entire bounds for scrolling to work properly in HTML5
            var vectoredPanel = new bwVectorShape(((bwDisplayObject)stageObj).DrawingTheme);
            ExportMetafile(slide, service, this, ShapeStateAdornment.None, string.Empty, this.UniqueKey, null, vectoredPanel, PaintState.Media);

            var vectordata = vectoredPanel.GetVectorData(service.Factory.CreateVectorData, this.UniqueKey);
            ((bwDisplayObject)stageObj).Background = new bwBackground(vectordata);
            return Location;
        }
        return base.Export(slide, service, fileName, stageObj, context);
    }

    public override RectangleF DisplayRectangle
    {
        get
        {
            var b = base.DisplayRectangle;
            if (VScroll)
            {
                // Narrowed by 19 whenever VScroll is true, the same as ScrollableRectangle.
                b.Width -= 19f;
            }
            return b;
        }
    }

    /// <summary>
    /// Gets the scrollable clientble area
    /// This is the client rectangle of the panel + border width
    /// </summary>
    public RectangleF ScrollableRectangle
    {
        get
        {
            var r = DrawLocation;
            // Inflated by the stroke width only for non-Outset pens; Panel returns Outset, so a
            // panel gets no inflation.
            if (Appearance != null && PenAlignment != PenAlignment.Outset)
            {
                var strokeWidth = Appearance.StrokeWidthInPixels;
                r = RectangleF.Inflate(r, strokeWidth, strokeWidth);
            }
            if (VScroll)
            {
                r.Width -= 19f;
            }
            return r;
        }
    }

    /// <summary>
    /// Example: Top 100, child bounds at Y 100 with height 500, scroll Y -200. The result is height
    /// 700 at Y -100, so it spans the content scrolled above the top. Content already above Top is
    /// trimmed off first.
    /// </summary>
    public RectangleF VirtualDisplayRectangle
    {
        get
        {
            var childBounds = GetChildBounds(false);
            if (childBounds.Y < Top)
            {
                var difference = Top - childBounds.Y;
                childBounds.Y += difference;
                childBounds.Height -= difference;
            }
            childBounds.Height += -AutoScrollPosition.Y;
            childBounds.Y += AutoScrollPosition.Y;
            return childBounds;
        }
    }

    public float SmallChange => 10;

    public float LargeChange => Height;

    /// <summary>
    /// Example: Bottom 400, children bottom 350, Y -120. The offset of 50 gives Y -70, and the
    /// setter moves the children down 50. With no children the bounds are empty, and the setter
    /// clamps the result back to 0.
    /// </summary>
    public void RecalculateAutoScroll()
    {
        var childBounds = GetChildBounds(true);
        if (childBounds.Bottom < Bottom)
        {
            var offset = Bottom - childBounds.Bottom;
            var location = AutoScrollPosition;
            location.Y += offset;
            AutoScrollPosition = location;
        }
        Refresh();
    }

    /// <summary>
    /// Resized shapes from outside are rejected, as are shapes with any scrollable descendant.
    /// Current children, or shapes treated as children, count if they intersect the panel's column
    /// over its virtual height. Other shapes need their centre inside the panel.
    /// </summary>
    public virtual bool ShapeIsContained(IShape shape, bool treatAsChild, MoveReason moveReason)
    {
        if (ShapeWasResized(shape) && shape.GetScrollableControl(null) != this)
        {
            return false;
        }
        if (HasScrollableChildren(shape))
        {
            return false;
        }

        var shapeLoc = shape.Location;
        if (shape.IsStateShape)
        {
            // For a state shape, the location of the shape that owns the state is used.
            shapeLoc = ((IShapeState)shape.Slide).Shape.Location;
        }

        if (treatAsChild || shape.GetScrollableControl(null) == this)
        {
            var vr = new RectangleF(Left, VirtualDisplayRectangle.Top, Width, VirtualDisplayRectangle.Height);
            if (vr.IntersectsWith(shapeLoc))
            {
                return true;
            }
        }
        else
        {
            if (Location.Contains(shapeLoc.CenterPt()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Excluded: the control itself, shapes already scrolled by it or among its children,
    /// scrollable shapes, resized shapes, and everything while the control is locked or hidden.
    /// </summary>
    protected bool CanAddShape(IShape s)
    {
        if (s == this || s.GetScrollableControl(null) == this ||
            s is IScrollableControl || Locked || Hidden || Children.Contains(s) ||
            ShapeWasResized(s) || HasScrollableChildren(s))
        {
            return false;
        }
        return true;
    }

    protected bool ShapeWasResized(IShape s)
    {
        // Compares sizes only, so a shape that was only moved passes.
        return s.Layer.OldLocation.Size != s.Layer.Location.Size;
    }

    /// <summary>
    /// Recursive, so a scrollable control at any depth, including s itself, returns true.
    /// </summary>
    protected bool HasScrollableChildren(IShape s)
    {
        if (s is IScrollableControl)
        {
            return true;
        }

        foreach (IShape child in s.Children.AsReadOnly())
        {
            if (HasScrollableChildren(child))
            {
                return true;
            }
        }

        return false;
    }

    public void ScrollShapeIntoView(IShape shape, bool force)
    {
        ScrollRectIntoView(shape.Location, force);
    }

    /// <summary>
    /// With Top 100 and Bottom 400, a rect from 350 to 450 scrolls by 50 only when forced. A rect
    /// from 500 to 550 lies fully below, so it scrolls even without force. The upward case is
    /// checked only when the rect does not overhang the bottom.
    /// </summary>
    public void ScrollRectIntoView(RectangleF rect, bool force)
    {
        var offset = rect.Bottom - Bottom;
        var offset2 = rect.Top - Top;

        if (rect.Top < Top && rect.Bottom > Bottom)
        {
            // shape already in view (probably from dragging)
            return;
        }
        if (offset > 0)
        {
            if (force || rect.Top > Bottom)
            {
                AutoScrollPosition = new PointF(AutoScrollPosition.X, AutoScrollPosition.Y - offset);
            }
        }
        else if (offset2 < 0)
        {
            if (force || rect.Bottom < Top)
            {
                AutoScrollPosition = new PointF(AutoScrollPosition.X, AutoScrollPosition.Y - offset2);
            }
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has children.
    /// </summary>
    /// <value><c>true</c> if this instance has children; otherwise, <c>false</c>.</value>
    public override bool HasChildren => Children != null && Children.Count > 0;
    public override IList<Zaldaren.Timeline.Interfaces.Model.ITime> GetChildrenAsITime()
    {
        return Children.OfType<Zaldaren.Timeline.Interfaces.Model.ITime>().ToList();
    }

    /// <summary>
    /// Only WidthOnly is changed; other Autofit values stay as they are.
    /// </summary>
    public override void MakeUpgradable()
    {
        if (Autofit == Autofit.WidthOnly)
            Autofit = Autofit.None;
    }

    public override bool IsAutofitUpgradable => true;

    private void Refresh()
    {
        MakeDirty(true);
    }

    /// <summary>
    /// Only children whose location differs from OldLocation count. Each is pulled back
    /// horizontally, selected ones are scrolled into view without force, and the scroll is
    /// recalculated once at the end.
    /// </summary>
    protected override void OnChildMoved(ShapeMoveEventArgs e)
    {
        base.OnChildMoved(e);
        var updateScroll = false;
        foreach (var child in e.Shapes)
        {
            var childLoc = child.Location;
            var oldLoc = child.Layer.OldLocation;
            if (childLoc != oldLoc)
            {
                updateScroll = true;
                EnsureChildFits(child);
                if (child.Selected)
                {
                    ScrollShapeIntoView(child, false);
                }
            }
        }

        if (updateScroll)
        {
            RecalculateAutoScroll();
        }
    }

    /// <summary>
    /// Adjusts only horizontally and leaves 10 units overlapping. For example, rect Right 500 and
    /// child Left 620 give X 490, and Left 100 with a child of width 80 whose Right is below 100
    /// gives X 30. State shapes are skipped.
    /// </summary>
    protected void EnsureChildFits(IShape s)
    {
        if (!s.IsStateShape)
        {
            var loc = s.Location;
            // Adjust if locs is out of bounds
            var rect = ScrollableRectangle;
            if (loc.Left > rect.Right)
            {
                loc.X = rect.Right - 10;
            }
            else if (loc.Right < Left)
            {
                loc.X = Left - loc.Width + 10;
            }
            s.Location = loc;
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

    /// <summary>
    /// Gets a value indicating whether or not this Shape allows the AutoZOrder to change.
    /// </summary>
    public override bool AllowsZOrderChanges => true;

    public override void OnMoving(MoveReason moveReason)
    {
        base.OnMoving(moveReason);
        movestartrect = Location;
    }

    /// <summary>
    /// While undoing or redoing, the children are not shifted and movestartrect is left unchanged.
    /// </summary>
    protected override void OnMoved(EventArgs e)
    {
        base.OnMoved(e);
        if (!UndoManager.IsUndoingOrRedoing)
        {
            // the child shapes are adjusted based on the movement deltas
            MoveChildrenAfterMoved();
            RecalculateAutoScroll();
            // Reset so the next move's delta is measured from here.
            movestartrect = Location;
        }
    }

    /// <summary>
    /// Moves the children based on the new panel location.
    /// </summary>
    protected virtual void MoveChildrenAfterMoved()
    {
        var xOffset = movestartrect.Left - Location.Left;
        var yOffset = movestartrect.Top - Location.Top;

        using (var group = UndoManager.BeginUndoGrouping(Resources.MovePanel))
        {
            foreach (IShape child in Children.AsReadOnly())
            {
                AddShapeToUndoGroup(child, group);

                // save locations for child group so that they can be undone properly.
                var childGroup = child as IGroup;
                if (childGroup != null)
                {
                    childGroup.Layer.SaveLocation();
                }

                var childLoc = child.Location;
                childLoc.X -= xOffset;
                childLoc.Y -= yOffset;
                child.Location = childLoc;

                if (childGroup != null)
                {
                    childGroup.NotifyMoved();
                }

                EnsureChildFits(child);
            }
        }
    }

    private void AddShapeToUndoGroup(IShape s, IUndoGroup undoGroup)
    {
        undoGroup.Add(s);
        foreach (IShape child in s.Children.AsReadOnly())
        {
            AddShapeToUndoGroup(child, undoGroup);
        }
    }

    protected override void OnRemoved(EventArgs e)
    {
        base.OnRemoved(e);
        // Each child is removed from both the control's Children and Shapes.
        foreach (IShape child in Children.AsReadOnly())
        {
            Children.Remove(child);
            Shapes.Remove(child);
        }
    }

    private static class SerializationConstants
    {
        public const string AutoScrollMargin = "autoscrollmargin";
        public const string AutoScrollPosition = "autoscrollposition";
    }

    protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        // Base entries first, then the margin key, then the position key; the first match claims
        // the entry.
        if (base.LegacySetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetSizeF(entry, c, SerializationConstants.AutoScrollMargin, Model.AutoScrollMargin))
        {
            return true;
        }

        if (Serialization.GetPointF(entry, c, SerializationConstants.AutoScrollPosition, Model.AutoScrollPosition))
        {
            return true;
        }
        return false;
    }

    void IShape.AddHistory(string actionName)
    {
        base.AddHistory(actionName);
    }
}
