/*
 * Keeps a shape's bounds, rotation, parent and child links, dirty marking, selection of children
 * and centering consistent with its layer, slide and project. Assignments to Location and its
 * derived properties (Left, Width, Size and so on) pass through SetBounds, SetBoundsCore and
 * ApplyBoundsConstraints into UpdateLocation, which stores _location, syncs the layer, flips
 * rounded corners and marks the shape dirty. While SetBoundsCore runs, the updatinglocation flag
 * makes nested Location assignments no-ops. Rotation stores -1 in _rotation to mean "inherit". A
 * counter shared by SuspendMakeDirty, ResumeMakeDirty and BeginUpdating holds back MakeDirty until
 * the outermost resume.
 */
#region Usings

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using Microsoft;

using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Utility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;

#endregion

namespace Zaldaren.Design;

public abstract partial class Shape
{
    #region Properties...

    /// <summary>
    /// Derives the top-left point from the raw _location rather than from Location.
    /// Placeholder-relative bounds are converted to client space. Otherwise, when the slide is no
    /// longer its designed size and the shape has not been resized, the bounds are scaled per axis.
    /// Example: slide 1920x1080, designed 960x540, so the factor is (2,2) and (10,20,100,50)
    /// becomes (20,40,200,100).
    /// </summary>
    public PointF Origin
    {
        get
        {
            var location = _location;

            if (UsesPlaceholderBounds)
            {
                location = PlaceholderToClient(location);
            }
            else
                if (Slide != null && !Resized)
                {
                    SizeF s = Slide.Size;
                    SizeF ds = DesignedSlideSize;

                    if (s != ds)
                    {
                        // we need to translate to the size the object was created
                        var factor = new SizeF(
                            s.Width / ds.Width,
                            s.Height / ds.Height
                        );

                        location = new RectangleF(
                            location.Left * factor.Width,
                            location.Top * factor.Height,
                            location.Width * factor.Width,
                            location.Height * factor.Height);
                    }
                }

            // Only for an unselected shape whose layer is drawing a drag is the layer's draw
            // location used in place of the stored one.
            if (HasLayer)
                if (Layer.DrawDrag)
                    if (!Selected)
                        location = Layer.GetDrawLocation(location);

            // normalize the shape
            location = location.NormalizeRectangle();

            return location.Location;
        }
    }

    /// <summary>
    /// Reading gives the shape's RotatedLocation, but writing goes straight to the layer. A write
    /// skips the Location setter and its constraint, undo-free notification and dirty path.
    /// </summary>
    public virtual RectangleF LocationToAlign
    {
        get { return RotatedLocation; }
        set { Layer.RotatedLocation = value; }
    }

    /// <summary>
    /// Does nothing here. Derived shapes may change the width and height passed by reference.
    /// </summary>
    public virtual void SnapToGrid(ref float width, ref float height) { }

    #region Specific properties

    /// <summary>
    /// These explicit members expose the raw fields. Writing IShapePrivateData.Location sets
    /// _location with no constraints, layer sync, notification or dirty marking, unlike the public
    /// Location.
    /// </summary>
    IShapePrivateData IShape.PrivateData
    {
        get { return this; }
    }

    IAppearance IShapePrivateData.Appearance
    {
        get { return _appearance; }
    }

    RectangleF IShapePrivateData.Location
    {
        get { return _location; }
        set { _location = value; }
    }

    IDialData IShapePrivateData.DialData
    {
        get { return dialData; }
    }


    #endregion



    /// <summary>
    /// The getter comes from GetBoundsCore with empty args. Any NaN component yields
    /// RectangleF.Empty instead of propagating.
    /// </summary>
    public virtual RectangleF Location
    {
        get
        {
            var r = GetBoundsCore(BoundsArgs.Empty);

            if (r.IsNan()) r = RectangleF.Empty;

            return r;
        }
        set
        {
            // Assignments made while SetBoundsCore is still running are dropped. This stops
            // UpdateLocation's side effects from recursing back into SetBounds.
            if (updatinglocation) return;

            if (!CanFlip)
            {
                // always normalize to avoid flipping
                value = value.NormalizeRectangle();
            }

            // This compares against the raw _location, not the computed Location. A value that
            // differs from the stored field marks the placeholder location as user-set, even when
            // the bounds check below then finds nothing to change.
            if (!UserPlaceholderLocation && _location != value)
                UserPlaceholderLocation = true;

            if (this.Location != value)
            {
                SetBounds(value.Left, value.Top, value.Width, value.Height);
            }
        }
    }

    public virtual void SetLocation(RectangleF newLocation)
    {
        Location = newLocation;
    }

    /// <summary>
    /// Moves only the raw field's position. There are no constraints, layout, notifications or
    /// dirty marking, and the size is kept.
    /// </summary>
    public void SetLocation(PointF newLocation)
    {
        _location.Location = newLocation;
    }

    public void SetBounds(RectangleF bounds)
    {
        SetBounds(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Does nothing when all four values already match. Otherwise it applies the full bounds with
    /// empty args, which puts UpdateLocation on its editing-context path, and then runs a layout
    /// pass on the parent.
    /// </summary>
    public void SetBounds(float x, float y, float width, float height)
    {
        if (Left != x || Top != y || Width != width || Height != height)
        {
            SetBoundsCore(x, y, width, height, BoundsSpecified.All, BoundsArgs.Empty);
            LayoutTransaction.DoLayout(Parent, this, "Bounds");
        }
    }

    /// <summary>
    /// LayoutUtils first adjusts the four values according to which components are specified. The
    /// result then goes through the ordinary comparison in SetBounds.
    /// </summary>
    public void SetBounds(float x, float y, float width, float height, BoundsSpecified specified)
    {
        LayoutUtils.UpdateSpecifiedBounds(this, ref x, ref y, ref width, ref height, specified);
        SetBounds(x, y, width, height);
    }

    /// <summary>
    /// Holds updatinglocation true for the whole update, and the finally clears it even if a
    /// notification throws. UpdateLocation is skipped when the constrained bounds equal the current
    /// Location.
    /// </summary>
    protected internal virtual void SetBoundsCore(float x, float y, float width, float height, BoundsSpecified specified, BoundsArgs e)
    {
        updatinglocation = true;

        try
        {

            Zaldaren.Design.Shapes.Layout.LayoutUtils.UpdateSpecifiedBounds(this, ref x, ref y, ref width, ref height, specified);

            var newLocation = this.ApplyBoundsConstraints(x, y, width, height);

            var old = this.Location;

            if (old != newLocation)
            {
                UpdateLocation(old, newLocation, e);
            }

        }
        finally
        {

            updatinglocation = false;

        }
    }

    /// <summary>
    /// The order matters. Invalidate and NotifyLocationChanging run while _location still holds the
    /// old bounds, and the layer is updated before NotifyLocationChanged reads Layer.OldLocation.
    /// </summary>
    public void UpdateLocation(RectangleF oldLocation, RectangleF newLocation, BoundsArgs e)
    {
        Invalidate();

        #region Notify Layer
        // notify our layer

        NotifyLocationChanging();

        this._location = newLocation;

        // Only plain bounds changes (empty args) subtract the editing context's origin offset and
        // record the slide location. Example: offset (10,5) and new bounds (100,100,50,50) are
        // stored as (90,95,50,50). Non-empty args keep the bounds as given.
        if (e.IsEmpty)
        {
            var ptOffset = EditingContextState.OriginOffset;
            _location.Offset(-ptOffset.X, -ptOffset.Y);
            EditingContextState.SetSlideLocation(Origin, _location);
        }

        // update the slide size
        if (Slide != null)
            UpdateSlideSize(Slide.Size);

        if (HasLayer)
        {
            // The layer receives the computed Location, which comes from GetBoundsCore, not the
            // raw field just written.
            this.Layer.Location = this.Location;
        }

        if (HasLayer)
        {
            NotifyLocationChanged(Layer.OldLocation, this._location);
        }

        #endregion

        #region Flip Rounded Corners (update Geometry)

        // Corners are flipped only when the flip orientation differs between the old and new
        // bounds. FlipHorizontal produces exactly this change by swapping left and right in
        // FromLTRB. Both flips share one undo group, so a single undo restores the corners.
        if (RoundedCorners != null)
        {
            if (oldLocation.IsFlippedHorizontally() != newLocation.IsFlippedHorizontally() ||
                oldLocation.IsFlippedVertically() != newLocation.IsFlippedVertically())
            {
                using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FlipObject))
                {
                    group.Add(RoundedCorners);

                    if (oldLocation.IsFlippedHorizontally() != newLocation.IsFlippedHorizontally())
                    {
                        RoundedCorners.FlipHorizontal();
                    }

                    if (oldLocation.IsFlippedVertically() != newLocation.IsFlippedVertically())
                    {
                        RoundedCorners.FlipVertical();
                    }
                }
            }
        }

        #endregion

        #region Notify our shape has changed size

        // Size changes are announced only on the plain path (empty args), matching the offset
        // handling above.
        bool hasChangedSize = !oldLocation.Size.Equals(newLocation.Size);

        if (hasChangedSize && e.IsEmpty)
            NotifySizeChanged();

        #endregion

        // While the layer is dragging, thumbnail updates are suspended around MakeDirty. The
        // finally resumes them even if MakeDirty throws.
        bool suspendThumbnailUpdate = HasLayer && Layer.IsDragging;

        if (suspendThumbnailUpdate)
            SuspendThumbnailUpdate();

        try
        {

            // The reason is PositionChange whether or not the size changed. With that reason,
            // MakeDirty leaves the thumbnail in place but still marks the slide dirty.
            MakeDirty(true, hasChangedSize ? DirtyReason.PositionChange : DirtyReason.PositionChange);

        }
        finally
        {

            if (suspendThumbnailUpdate)
                ResumeThumbnailUpdate();
        }
    }

    /// <summary>
    /// With neither limit set, the proposed bounds pass through unchanged. Otherwise a zero maximum
    /// is first made unbounded, the size is intersected with the maximum, and then it is unioned
    /// with the minimum. The minimum is applied last, so it decides any conflict. The x and y
    /// values are never altered.
    /// </summary>
    internal virtual RectangleF ApplyBoundsConstraints(float suggestedX, float suggestedY, float proposedWidth, float proposedHeight)
    {
        if (MaximumSize == System.Drawing.Size.Empty && MinimumSize == System.Drawing.Size.Empty)
        {
            return new RectangleF(suggestedX, suggestedY, proposedWidth, proposedHeight);
        }

        Size maximumSize = LayoutUtils.ConvertZeroToUnbounded(MaximumSize);

        RectangleF newLocation = new RectangleF(suggestedX, suggestedY, 0, 0);

        newLocation.Size = LayoutUtils.IntersectSizes(new SizeF(proposedWidth, proposedHeight), maximumSize);
        newLocation.Size = LayoutUtils.UnionSizes(newLocation.Size, MinimumSize);

        return newLocation;
    }

    /// <summary>
    /// Derived shapes that return false make the Location setter normalize every assigned
    /// rectangle.
    /// </summary>
    public virtual bool CanFlip
    {
        get
        {
            return true;
        }
    }

    public RectangleF StageBounds
    {
        get
        {
            return RectangleToStage(Location);
        }
    }

    /// <summary>
    /// Starts from the stage context's matrix and adds, for each ancestor yielded by
    /// SelfAndAncestors(Parent), a rotation by minus that ancestor's draw rotation about its
    /// draw-location center. It then maps the top-left and bottom-right corners. With rotation
    /// present, the result is the rectangle spanned by those two mapped points, not a box enclosing
    /// all four corners.
    /// </summary>
    public RectangleF RectangleToStage(RectangleF r)
    {
        RectangleF ToStage()
        {
            var sl = Layer;
            // A missing layer, stage context, matrix or ancestor layer throws a
            // NullReferenceException naming the missing piece. The catch below adds diagnostic
            // data to it.
            if (sl == null) throw new NullReferenceException("Layer");

            var ic = sl.StageContext;
            if (ic == null) throw new NullReferenceException("StageContext");
            
            using (var m = ic.Matrix)
            {
                if (m == null) throw new NullReferenceException("Matrix");

                foreach (var ancestor in SelfAndAncestors(Parent))
                {
                    var ancestorLayer = ancestor.Layer;
                    if (ancestorLayer == null) throw new NullReferenceException("ancestorLayer");

                    var ancestorRotation = ancestorLayer.DrawRotation;

                    m.RotateAt(
                        -ancestorRotation,
                        ancestorLayer.DrawLocation.CenterPt()
                    );
                }

                var pts = new[]
                {
                    r.Location,
                    new PointF(r.Right, r.Bottom),
                };

                m.TransformPoints(pts);

                return RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
            }
        }

        try
        {
            return ToStage();
        }
        catch (NullReferenceException ex)
        {
            // The data records this shape's type, disposal state and layer and context types, plus
            // each ancestor's type, disposal state and whether its layer is null. The bare throw
            // then rethrows with the original stack trace.
            ex.AddData("ThisType", GetType().FullName);
            ex.AddData("IsDisposed", IsDisposed);
            ex.AddData("LayerType", Layer?.GetType().FullName);
            ex.AddData("ImageContextType", Layer?.StageContext?.GetType().FullName);
            ex.AddData("AncestorMetadata", SelfAndAncestors(Parent).Select(a => new { a.GetType().FullName, ((ICollectionItem)a).IsDisposed, LayerIsNull = a.Layer == null }).ToList());

            throw;
        }
    }

    /// <summary>
    /// Setting Left, Top, Right or Bottom keeps the width and height, so the shape moves instead of
    /// resizing, and marks the location as user-defined.
    /// </summary>
    public float Left
    {
        get { return this.Location.Left; }
        set
        {

            if (Location.Left != value)
            {
                UserDefinedLocation = true;

                var loc = Location;
                this.Location = new RectangleF(value, loc.Top, loc.Width, loc.Height);
            }
        }
    }

    public float Top
    {
        get { return this.Location.Top; }
        set
        {
            if (Location.Top != value)
            {
                UserDefinedLocation = true;

                var loc = Location;
                this.Location = new RectangleF(loc.Left, value, loc.Width, loc.Height);
            }
        }
    }

    public float Right
    {
        get { return this.Location.Right; }
        set
        {
            if (Location.Right != value)
            {
                UserDefinedLocation = true;

                var loc = this.Location;
                // Right is moved by shifting Left. Example: Left 100, Width 150, Right set to 300
                // gives Left 150.
                this.Location = new RectangleF(value - loc.Width, loc.Top, loc.Width, loc.Height);
            }
        }
    }

    public float Bottom
    {
        get { return this.Location.Bottom; }
        set
        {
            if (Location.Bottom != value)
            {
                UserDefinedLocation = true;

                var loc = Location;
                this.Location = new RectangleF(loc.Left, value - loc.Height, loc.Width, loc.Height);
            }
        }
    }

    /// <summary>
    /// The setter goes through Location but, unlike Width and Height, does not set UserDefinedSize.
    /// </summary>
    public SizeF Size
    {
        get
        {
            return new SizeF(Width, Height);
        }
        set
        {
            var rect = Location;
            rect.Size = value;
            Location = rect;
        }
    }

    public float Width
    {
        get { return Location.Width; }
        set
        {
            if (Location.Width != value)
            {
                UserDefinedSize = true;

                var loc = Location;
                Location = new RectangleF(loc.Left, loc.Top, value, loc.Height);
            }
        }
    }

    public float Height
    {
        get { return Location.Height; }
        set
        {
            if (Location.Height != value)
            {
                UserDefinedSize = true;

                var loc = Location;
                Location = new RectangleF(loc.Left, loc.Top, loc.Width, value);
            }
        }
    }

    public virtual bool LockAspectRatio
    {
        get
        {
            return GetState(STATE_LOCKASPECTRATIO);
        }
        set
        {
            SetState(STATE_LOCKASPECTRATIO, value);
        }
    }

    public virtual float DefaultRotation
    {
        get
        {
            if (Placeholder != null)
            {
                return Placeholder.Rotation;
            }

            return 0;
        }
    }

    /// <summary>
    /// inheritedrotationcheck guards against re-entry. If reading the context shape's Rotation
    /// comes back here, the nested call skips the lookup and returns DefaultRotation. The finally
    /// resets the flag after each lookup.
    /// </summary>
    private float InheritedRotation
    {
        get
        {
            if (!inheritedrotationcheck)
            {
                inheritedrotationcheck = true;

                try
                {

                    var shape = this.DefaultContextShape<IShape>();

                    if (shape != null && shape != this)
                        return shape.Rotation;

                }
                finally
                {

                    inheritedrotationcheck = false;

                }
            }

            return DefaultRotation;
        }
    }

    /// <summary>
    /// A stored -1 means the rotation is inherited, so reads fall back to InheritedRotation.
    /// </summary>
    public float InternalRotation
    {
        get
        {
            if (_rotation == -1)
                return InheritedRotation;

            return _rotation;
        }
        set
        {
            if (InternalRotation != value)
            {
                // The raw field is captured, so it may be -1. The rotation point is also computed
                // before anything changes, so the dial manager sees the pre-rotation geometry.
                float oldRotation = _rotation;

                var ptRotate = DialDataCalculator.CalculateRotationPoint(DialData, Location);

                this.AddHistory(Zaldaren.Design.Properties.Resources.Rotation);

                // A value within 1e-05 of the inherited rotation is stored as -1, so the shape
                // keeps following its source. Example: inherited 30 and value 30.000001 give
                // _rotation -1, which still reads 30.
                if (FloatingPointHelper.Equal(value, InheritedRotation, 1e-05))
                    _rotation = -1;
                else
                    _rotation = value;

                if (HasLayer)
                    Layer.Rotation = InternalRotation;

                // handle rotation
                this.DialShapeManager.HandleShapeRotated(oldRotation, value, ptRotate);

                // Only in these cases (states, pattern or slide fill, gradient or picture fill
                // that does not rotate with the shape, or a visible supported shadow) is the
                // change passed as visual. Otherwise the shape is marked dirty as non-visual.
                this.MakeDirty(
                    HasStates || Appearance.FillType == FillType.Pattern || Appearance.FillType == FillType.Slide || (Appearance.FillType == FillType.Gradient && !Appearance.GradientFill.RotateWithShape) || (Appearance.FillType == FillType.Picture && !Appearance.PictureFill.RotateWithShape) || SupportsEffect(VisualEffect.Shadow) && Appearance.Shadow.Visible
                );

                if (Parent != null)
                    LayoutTransaction.DoLayout(Parent, this, "Rotation");

                // OnRotatedChanged fires only when the raw value leaves or reaches 0. For example,
                // 0 to 45 fires it, but 45 to 90 does not.
                if (oldRotation == 0 || _rotation == 0)
                {
                    OnRotatedChanged();
                }

                NotifyRotated();
                ClearStateThumbnails();
            }
        }
    }

    /// <summary>
    /// A state shape reads its owning shape's rotation. On a write it sets the owner first and then
    /// also sets its own InternalRotation. NaN is rejected before anything changes.
    /// </summary>
    public float Rotation
    {
        get
        {
            if (IsStateShape && (Slide as IShapeState).Shape != null)
            {
                return (Slide as IShapeState).Shape.Rotation;
            }

            return InternalRotation;
        }
        set
        {
            if (Single.IsNaN(value))
                throw new ArgumentException("Rotation value is NaN");

            if (IsStateShape)
            {
                (Slide as IShapeState).Shape.Rotation = value;
            }

            InternalRotation = value;
        }
    }

    /// <summary>
    /// Writes the raw field and the layer directly, skipping history, dial handling, dirty marking,
    /// layout and notifications. Passing -1 makes the shape inherit its rotation.
    /// </summary>
    public void SetRotation(float rotation)
    {
        _rotation = rotation;

        if (HasLayer)
        {
            Layer.SetRotation(_rotation);
        }
    }

    protected virtual void OnRotatedChanged()
    { }

    /// <summary>
    /// Walks every ancestor up to the root and reports true at the first one whose Rotation is not
    /// exactly 0.
    /// </summary>
    public bool HasRotatedParent
    {
        get
        {
            for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                if (ancestor.Rotation != 0)
                    return true;
            return false;
        }
    }

    public bool Adjusted
    {
        get { return adjusted; }
        set { adjusted = value; }
    }

    #endregion



    /// <summary>
    /// Rotation is set to 0 so that left and right are swapped in the unrotated frame. The negated
    /// rotation, normalized, is then restored so the mirrored shape keeps a mirrored angle. All of
    /// this is one undo step. The layer is notified of the move only after the group closes.
    /// </summary>
    public void FlipHorizontal()
    {
        using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FlipObject))
        {
            group.Add(this);

            Layer.SaveLocation();

            var tempRot = Rotation;
            var loc = Location;
            Rotation = 0;
            Location = RectangleF.FromLTRB(loc.Right, loc.Top, loc.Left, loc.Bottom);

            Rotation = (-tempRot).NormalizeAngle();
        }
        Layer.NotifyMoved(MoveReason.Unknown, null);
    }

    public void FlipVertical()
    {
        using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FlipObject))
        {
            group.Add(this);

            Layer.SaveLocation();

            var tempRot = Rotation;
            var loc = Location;
            Rotation = 0;
            Location = RectangleF.FromLTRB(loc.Left, loc.Bottom, loc.Right, loc.Top);
            Rotation = (-tempRot).NormalizeAngle();
        }
        Layer.NotifyMoved(MoveReason.Unknown, null);
    }

    public IPropertyBag AdditionalProperties
    {
        // Created on first access and reused afterwards.
        get { return propertyBag ?? (propertyBag = new PropertyBag()); }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public virtual LayoutEngine LayoutEngine
    {
        get { return DefaultLayout.Instance; }
    }

    public virtual void InitLayout()
    {
        LayoutEngine.InitLayout(this, BoundsSpecified.All);
    }

    /// <summary>
    /// State bit 2 also drives the layer's visibility, so the layer must exist when this changes.
    /// </summary>
    public bool Interactive
    {
        get
        {
            return GetState(2);
        }
        set
        {
            if (Interactive != value)
            {
                SetState(2, value);

                Layer.Visible = value;
            }
        }
    }

    public bool HasParent
    {
        get
        {
            return Parent != null;
        }
    }

    protected virtual bool AddPlaceholderOnDelete
    {
        get { return true; }
    }

    /// <summary>
    /// On a user delete of a shape built from a placeholder, a replacement placeholder shape is
    /// first created on the same slide. It gets the placeholder's subtype, layout and placeholder
    /// link, this shape's index and parent, and copies of its triggers. The shape itself is then
    /// deleted for every reason.
    /// </summary>
    public virtual void Delete(DeleteReason reason)
    {
        if (reason == DeleteReason.UserRequested)
        {
            var placeHolder = Placeholder;

            if (placeHolder != null && AddPlaceholderOnDelete)
            {
                var shape = placeHolder.CreateShape(Slide);
                shape.PlaceHolderSubType = placeHolder.PlaceHolderSubType;

                shape.PerformLayout(placeHolder.Location);

                shape.Index = Index;

                shape.SetPlaceholder(placeHolder);

                ApplyTriggersToPlaceholder(shape as IPlaceholder);

                shape.ResetPlaceholderStates(null);

                shape.Parent = Parent;
            }
        }

        Delete();
    }

    /// <summary>
    /// Each trigger is cloned, not shared. UpdateGuids then lets the slide repoint references from
    /// this shape's Guid to the new placeholder's Guid.
    /// </summary>
    private void ApplyTriggersToPlaceholder(IPlaceholder placeHolder)
    {
        // Now assign the triggers to the placeholder.
        if (placeHolder != null)
        {
            foreach (var trigger in Triggers)
            {
                placeHolder.Triggers.Add(trigger.Clone() as ITriggerBase);
            }

            Slide.UpdateGuids(new GuidChangedEventArgs(Guid, placeHolder.Guid));
        }
    }

    /// <summary>
    /// The parent group is captured before removal. A group left with exactly one child, as read
    /// after Shapes.Remove, is ungrouped. Motion paths are deleted last.
    /// </summary>
    public override void Delete()
    {
        var parent = Parent as Zaldaren.Design.Shapes.IGroup;

        Shapes.Remove(this);

        if (parent != null && parent.Children.Count == 1)
            parent.Ungroup();

        foreach (var motionPath in Animations.MotionPaths)
            motionPath.Delete();
    }

    public override bool HasChildren
    {
        get
        {
            return Children != null && Children.Count > 0;
        }
    }

    public override bool CanMoveToDifferentRow
    {
        get { return CanChangeZOrder; }
    }

    /// <summary>
    /// True only if at least one child reported by GetChildrenAsITime can show. A null list counts
    /// as none.
    /// </summary>
    bool ITimeManager.HasChildren
    {
        get
        {
            var hasChildren = false;

            var children = GetChildrenAsITime();

            if (children != null)
            {
                foreach (var item in children)
                {
                    if (item.CanShow)
                    {
                        hasChildren = true;
                        break;
                    }
                }
            }

            return hasChildren;
        }
    }

    public bool OwnsChildren
    {
        get { return GetState(1); }
        set { SetState(1, value); }
    }

    public virtual bool TopMost
    {
        get { return false; }
    }

    /// <summary>
    /// Follows Parent links to the root. A shape with no parent is its own top level, which
    /// TopLevelParent turns into null.
    /// </summary>
    public IShape TopLevel
    {
        get
        {
            IShape top = this;

            while (top.Parent != null)
                top = top.Parent;

            return top;
        }
    }

    public IShape TopLevelParent
    {
        get
        {
            var top = TopLevel;

            if (top == this)
                top = null;

            return top;
        }
    }

    /// <summary>
    /// Sets the field only. Neither the old nor the new parent's Children collection is updated,
    /// unlike the Parent setter.
    /// </summary>
    public void SetParent(IShape newParent)
    {
        this.parent = newParent;
    }

    /// <summary>
    /// Reassigning the same parent does nothing. Otherwise the shape leaves the old parent's
    /// Children before joining the new one's, so it is never listed under both.
    /// </summary>
    public IShape Parent
    {
        get { return parent; }
        set
        {
            if (this.parent != value)
            {
                if (parent != null)
                    parent.Children.Remove(this);

                this.parent = value;

                if (parent != null)
                    parent.Children.Add(this);
            }
        }
    }

    public IChildCollection Children
    {
        get { return this.children; }
    }

    public virtual bool DisplayAnimationsButton
    {
        get
        {
            return
            (
                ToplevelAnimations.EntranceShapeAnimation != ShapeAnimation.None ||
                ToplevelAnimations.ExitShapeAnimation != ShapeAnimation.None ||
                ToplevelAnimations.HasMotionPaths ||
                ToplevelAnimations.EmphasisAnimations.Any()
            ) &&

            DisplayAnimations;
        }
    }

    protected bool DisplayAnimations
    {
        get
        {
            // False when there is no layer or when its stage context is not a Stage.
            return Layer?.StageContext is Stage s && s.DisplayAnimations;
        }
    }

    #region Resets, activation

    public virtual void Reset()
    {
        Opacity = 100;
        Appearance.Reset();
    }

    #endregion



    #region public void SuspendMakeDirty()

    public void SuspendMakeDirty()
    {
        System.Threading.Interlocked.Increment(ref updateDirtyCount);
    }

    #endregion

    #region public void ResumeMakeDirty(bool makeDirty=false, bool visualChange=false)

    /// <summary>
    /// A decrement below zero resets the counter to 0 and returns without marking dirty. Only a
    /// call that brings the count to exactly 0 can mark dirty, using its own flags. Example: two
    /// suspends followed by Resume(true) leaves the count at 1 with no effect, and a second
    /// Resume(true) reaches 0 and calls MakeDirty.
    /// </summary>
    public void ResumeMakeDirty(bool makeDirty = false, bool visualChange = false)
    {
        int count = System.Threading.Interlocked.Decrement(ref updateDirtyCount);

        if (count < 0)
        {
            // make sure we are zero after executing   
            System.Threading.Interlocked.Exchange(ref updateDirtyCount, 0);
            return;
        }

        // if it's zero and we've been asked to make dirty then make dirty!

        if (makeDirty && count == 0)
        {
            this.MakeDirty(visualChange);
        }
    }

    #endregion

    #region protected bool IsMakeDirtySuspended

    protected bool IsMakeDirtySuspended
    {
        // CompareExchange with 0 and 0 never changes the value. It serves as an atomic read of the
        // counter.
        get { return System.Threading.Interlocked.CompareExchange(ref updateDirtyCount, 0, 0) != 0; }
    }

    #endregion

    #region public IDisposable BeginUpdating(bool makeDirty=false, bool visualChange=false)

    public IDisposable BeginUpdating(bool makeDirty = false, bool visualChange = false)
    {
        SuspendMakeDirty();
        // Disposing the returned object performs the matching resume with the flags given here.
        return Disposable.Create(() => ResumeMakeDirty(makeDirty, visualChange));
    }

    #endregion

    /// <summary>
    /// Advances the shape's version, so that it is published again, without the shape's own
    /// visual dirty handling (repaint, states, thumbnail, slide).
    /// </summary>
    protected virtual void InternalMakeDirty()
    {
        // Calling base directly bypasses this class's MakeDirty override, including its
        // project-file and suspension checks.
        base.MakeDirty();
    }

    /// <summary>
    /// The initial state name written when the shape is saved or copied: the one it has.
    /// </summary>
    protected virtual string GetInitialStateToPersist(System.Runtime.Serialization.StreamingContext context)
    {
        return _initialstate;
    }

    /// <summary>
    /// The kind of interaction the shape takes part in (such as "Drag and Drop"); none for a plain
    /// shape.
    /// </summary>
    protected virtual string InteractionTypeId => null;

    /// <summary>The vector data a shape's export starts from.</summary>
    protected virtual Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData CreateVectorDataInstance(VectorDataArgs e)
    {
        return new Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData();
    }

    /// <summary>Fills the args' vector data with the shape's vector data, through its layer.</summary>
    protected virtual void GetVectorData(Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide, VectorDataArgs e)
    {
        Layer?.GetVectorData(e, slide);
    }

    #region public override void MakeDirty()

    public override void MakeDirty()
    {
        // A plain MakeDirty counts as non-visual with reason Unknown.
        this.MakeDirty(false);
    }

    #endregion

    #region public virtual void MakeDirty(bool visualChange) 

    public virtual void MakeDirty(bool visualChange)
    {
        MakeDirty(visualChange, DirtyReason.Unknown);
    }

    #endregion

    #region public void MakeDirty(bool visualChange, DirtyReason reason)

    /// <summary>
    /// Nothing happens without a live project file or while marking is suspended. A visual change
    /// marks and invalidates the shape, marks each state's default shape with NonVisual, and clears
    /// the thumbnail unless the reason is EditingContextChange, NonVisual or PositionChange. The
    /// slide is marked unless the reason is EditingContextChange or NonVisual. Otherwise the
    /// project is marked as non-visual.
    /// </summary>
    public virtual void MakeDirty(bool visualChange, DirtyReason reason)
    {
        if (Project?.ProjectFile == null)
        {
            return;
        }
        else if (Project.ProjectFile.IsDisposed || IsMakeDirtySuspended)
        {
            return;
        }

        if (visualChange)
        {
            base.MakeDirty();

            Invalidate(reason);

            if (HasStates)
            {
                foreach (IShapeState state in States)
                {
                    IShape shape = state.DefaultShape;

                    if (shape != null)
                        shape.MakeDirty(visualChange, DirtyReason.NonVisual);
                }
            }

            if (reason != DirtyReason.EditingContextChange &&
                reason != DirtyReason.NonVisual &&
                reason != DirtyReason.PositionChange)
            {
                ClearThumbnail();
            }
        }

        // don't make the slide dirty for editing context change

        if (Slide != null && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual)
        {
            Slide.MakeDirty(visualChange);
        }
        else if (Project != null)
        {
            Project.MakeDirty(false);
        }
    }

    #endregion



    /// <summary>
    /// The whole selection is cleared first, even when deselecting. Changes are batched between
    /// BeginSelection and EndSelection, and the finally always ends the batch.
    /// </summary>
    private void SelectChildren(bool select, ulong reason)
    {
        if (HasChildren)
        {
            Layer.Layers.BeginSelection(reason);

            try
            {
                Layer.Layers.ClearSelection(reason);

                foreach (var shape in Children.AsReadOnly())
                {
                    if (select)
                        shape.Select(reason);
                    else
                        shape.Deselect(reason);
                }
            }
            finally
            {
                Layer.Layers.EndSelection();
            }
        }
    }

    public void SelectChildren(ulong reason)
    {
        SelectChildren(true, reason);
    }

    public void DeselectChildren(ulong reason)
    {
        SelectChildren(false, reason);
    }

    public override void Select(ulong reason)
    {
        Select(LayersSelection.Both, reason);
    }

    public void Select(LayersSelection selection, ulong reason)
    {
        SetSelected(selection, true, reason);
    }

    public override void Deselect(ulong reason)
    {
        Deselect(LayersSelection.Both, reason);
    }

    public void Deselect(LayersSelection selection, ulong reason)
    {
        SetSelected(selection, false, reason);
    }

    #region public virtual void ClearCache()

    /// <summary>
    /// Appearance, each state and the layer each clear their own caches. A null appearance or state
    /// list is skipped.
    /// </summary>
    public virtual void ClearCache()
    {
        Appearance?.ClearCache();

        var states = States;
        if (states != null)
            foreach (var state in states)
                state.ClearCache();

        if (HasLayer)
            Layer?.ClearCache();
    }

    #endregion

    #region Center...

    /// <summary>
    /// On a state slide, the bounds are shifted by the owning shape's origin. Example: origin
    /// (100,50) and a stage of 800x600 give the bounds (-100,-50,800,600).
    /// </summary>
    public void Center()
    {
        if (Slide is IShapeState state)
        {
            // get the origin for the slide
            var pt = state.Shape.Origin;
            Center(new RectangleF(-pt.X, -pt.Y, StageSize.Width, StageSize.Height));
        }
        else
            CenterOnStage();
    }

    public void CenterOnStage()
    {
        // An empty stage size leaves the shape where it is.
        if (!StageSize.IsEmpty)
            Center(new RectangleF(0, 0, StageSize.Width, StageSize.Height));
    }

    public void Center(RectangleF bounds, bool fill = false)
    {
        Layer.Center(bounds, fill);
    }

    public void CenterAt(PointF p)
    {
        Layer.CenterAt(p);
    }

    #endregion



    public virtual void OnMoving(MoveReason moveReason)
    {
        Project.NotifyShapeMoving(new List<IShape> { this }.AsReadOnly(), moveReason);
    }

    /// <summary>
    /// Outside undo and redo, a move or resize compared with the layer's saved location marks the
    /// location or size as user-defined. The slide, change listeners and stage context are then
    /// told, in that order.
    /// </summary>
    public virtual void OnMoved(MoveReason moveReason)
    {
        if (!UndoManager.IsUndoingOrRedoing)
        {
            var rect = Location;

            if (Layer.OldLocation.Location != rect.Location)
                UserDefinedLocation = true;

            if (Layer.OldLocation.Size != rect.Size)
                UserDefinedSize = true;
        }

        // notify our slide
        Slide?.NotifyShapeMoved(this, moveReason);

        // notify our change
        NotifyMoved();

        var ic = Layer.StageContext;
        if (ic != null)
            ic.Resize();
    }

    /// <summary>
    /// Does the same user-defined checks as OnMoved but only raises NotifyMoved. There is no slide
    /// notification and no stage resize.
    /// </summary>
    public virtual void MovedBy(IShape focusedShape)
    {
        if (!UndoManager.IsUndoingOrRedoing)
        {
            var rect = Location;

            if (Layer.OldLocation.Location != rect.Location)
                UserDefinedLocation = true;

            if (Layer.OldLocation.Size != rect.Size)
                UserDefinedSize = true;
        }

        // notify our change
        NotifyMoved();
    }

    /// <summary>
    /// The slide is optional. Without one, Shapes, the slide size and the index are left unset, but
    /// the renderer and default size are still applied.
    /// </summary>
    public virtual void Initialize(ISlideBase slide)
    {
        if (slide != null)
        {
            Shapes = slide.Shapes;

            slidesize = slide.Size;

            InitializeIndex(slide.HighestSelectedShape);
        }

        // Notice that before appearance, as appearance will notify us of changes.
        renderer = CreateRendererInstance();

        // Set the default size
        var ptNewSize = DefaultSize;

        var r = Location;
        // The default size goes through the full Location setter, keeping the current position.
        // The user-defined flags are reset only afterwards, so this initial sizing never counts as
        // a user edit.
        Location = new RectangleF(r.Left, r.Top, ptNewSize.Width, ptNewSize.Height);

        // set to false until user specifies
        UserDefinedLocation = false;
        UserDefinedSize = false;
    }

    protected virtual ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
    {
        // LayerType must have a constructor taking the layers and the shape, and must produce a
        // ShapeLayer. Otherwise creation or the cast fails.
        return (ShapeLayer)Activator.CreateInstance(LayerType, layers, shape);
    }
}
