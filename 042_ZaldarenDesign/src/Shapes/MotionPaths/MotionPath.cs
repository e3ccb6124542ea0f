/*
 * Describes a motion path: a line shape that stores the route a target shape (found by ShapeGuid)
 * follows during a Move animation. Unless OriginLocked is set, the path's stored bounds are
 * relative to the target's center: GetBoundsCore adds that center and SetBoundsCore subtracts it,
 * so the path travels with its shape. Initialize binds the target, resets rotation and lock, asks
 * the subclass for default bounds and adds an OnStart Move trigger to the target. Delete(reason)
 * removes that trigger again. Settings round-trip through both SerializationInfo and XML
 * attributes, and the Vml property exports the path normalized to slide size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Action = Zaldaren.Design.Triggers.Action;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.MotionPaths;

[Serializable]
public abstract class MotionPath : LineShape, IMotionPath
{
    private TimeSpan animationDuration = TimeSpan.FromSeconds(2);
    private IShape shape;
    private bool originLocked;
    private bool reversePathDirection;
    private bool autoReverse;
    private bool relativeStartPoint;
    private bool orientShapeToPath;
    private EasingType easingType = EasingType.Quadratic;
    private EasingDirection easingDirection = EasingDirection.InOut;

    protected MotionPath() { }

    protected MotionPath(MotionPath other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        ShapeGuid = other.ShapeGuid;
        animationDuration = other.animationDuration;
        reversePathDirection = other.reversePathDirection;
        autoReverse = other.autoReverse;
        relativeStartPoint = other.relativeStartPoint;
        orientShapeToPath = other.orientShapeToPath;
        originLocked = other.originLocked;
        easingDirection = other.easingDirection;
        easingType = other.easingType;
    }

    protected MotionPath(XElement xelement, IXContext context)
        : base(xelement, context) { }

    protected MotionPath(SerializationInfo info, StreamingContext context)
        : base(info, context) { }


    public override bool ShowInTimeline
    {
        get
        {
            return false;
        }
        set
        {
            base.ShowInTimeline = value;
        }
    }

    public override bool SupportsStates
    {
        get { return false; }
    }

    public override bool CanScrollView
    {
        get { return true; }
    }

    public override bool IsNonVisual
    {
        get { return true; }
    }

    public override bool CanChangeZOrder
    {
        get { return false; }
    }

    public override bool CanHyperlink
    {
        get { return false; }
    }

    public override bool CanFormat
    {
        get { return false; }
    }

    public override bool SupportsEmphasisAnimation
    {
        get { return false; }
    }

    /// <summary>
    /// The path is hidden whenever it has no target or the target is hidden. While scrubbing, or
    /// when the slide shows only objects at the playhead, visibility follows the target's time
    /// window. Otherwise it depends only on DisplayAnimations.
    /// </summary>
    public override bool Hidden
    {
        get
        {
            if (base.Hidden || Shape == null || Shape.Hidden)
            {
                return true;
            }

            if (ProjectFile.TimelineService.InScrubbing || (DisplayAnimations && Slide.OnlyShowObjectsAtPlayhead))
            {
                return !IsVisibleAtTime(ProjectFile.TimelineService.CurrentTime);
            }

            return !DisplayAnimations;
        }
    }

    public override string PluralTriggerDescription
    {
        get { return Properties.Resources.TheMotionPaths; }
    }

    public IShape Shape
    {
        get
        {
            // The target is resolved lazily from the slide by ShapeGuid and cached. It stays null
            // while there is no slide. UpdateGuids and Delete clear the cache so the next read
            // resolves again.
            return shape ??= Slide?.GetShape(ShapeGuid);
        }
        set
        {
            shape = value;
            ShapeGuid = shape.Guid;
        }
    }

    public Guid ShapeGuid { get; set; }

    public TimeSpan AnimationDuration
    {
        get
        {
            return animationDuration;
        }
        set
        {
            if (animationDuration == value)
            {
                return;
            }

            animationDuration = value;
            // Listeners receive a one-element list holding the target shape, not the path itself.
            // Setting the same duration again sends nothing.
            Project?.NotifyShapeAnimationChanged(new[] { Shape }.AsReadOnly());
        }
    }

    public bool OriginLocked
    {
        get
        {
            return originLocked;
        }
        set
        {
            if (originLocked != value)
            {
                // Location is read under the old mode and written back under the new one, so the
                // stored coordinates are converted between target-relative and absolute form.
                var bounds = Location;
                originLocked = value;
                Location = bounds;
            }
        }
    }

    public bool ReversePathDirection
    {
        get
        {
            return reversePathDirection;
        }
        set
        {
            if (reversePathDirection != value)
            {
                reversePathDirection = value;
                // The layer location is saved before the shape is marked dirty.
                Layer.SaveLocation();
                MakeDirty(true);
            }
        }
    }

    public bool AutoReverse
    {
        get
        {
            return autoReverse;
        }
        set
        {
            if (autoReverse != value)
            {
                autoReverse = value;
                MakeDirty(true);
            }
        }
    }

    public bool RelativeStartPoint
    {
        get
        {
            return relativeStartPoint;
        }
        set
        {
            if (relativeStartPoint != value)
            {
                relativeStartPoint = value;
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the shaped rotates to follow the motion path.
    /// </summary>
    public bool OrientShapeToPath
    {
        get
        {
            return orientShapeToPath;
        }
        set
        {
            if (orientShapeToPath != value)
            {
                orientShapeToPath = value;
                MakeDirty(true);
            }
        }
    }

    public EasingType EasingType
    {
        get
        {
            // With EasingDirection None the reported type is always Linear. The setter still
            // stores the raw type, so it comes back once a direction is chosen again.
            return EasingDirection != EasingDirection.None ? easingType : EasingType.Linear;
        }
        set
        {
            if (easingType != value)
            {
                easingType = value;
                MakeDirty();
            }
        }
    }

    public EasingDirection EasingDirection
    {
        get
        {
            return easingDirection;
        }
        set
        {
            if (easingDirection != value)
            {
                easingDirection = value;
                MakeDirty();
            }
        }
    }

    public virtual string Vml
    {
        get
        {
            using var path = GetPath(Location);
            using var matrix = new Matrix();

            var center = Shape.Location.NormalizeRectangle().Center();

            // scale it to 1 then translate it to it's current position.
            matrix.Scale(1f / Slide.Size.Width, 1f / Slide.Size.Height);
            matrix.Translate(-center.X, -center.Y);
            matrix.RotateAt(Rotation, Location.NormalizeRectangle().Center());

            path.Transform(matrix);
            if (ReversePathDirection)
            {
                path.Reverse();
            }

            return new VmlBuilder(path).ToString();
        }
    }

    public override float HitTestLineWidth
    {
        get
        {
            // The clickable band is 3 units wider than the base line shape's.
            return base.HitTestLineWidth + 3;
        }
    }

    public abstract PointF GetStartPoint(RectangleF bounds);
    public abstract PointF GetEndPoint(RectangleF bounds);
    public abstract GraphicsPath GetPath(RectangleF bounds);

    protected abstract void SetDefaultBounds();

    protected override bool UsesTimeline
    {
        get { return false; }
    }

    protected override System.Type LayerType
    {
        // Motion paths do not appear as timeline layers (UsesTimeline is false), so these layer
        // descriptors are never supported.
        get { throw new NotSupportedException(); }
    }

    protected override StockImages TimeLayerIconType
    {
        get { throw new NotSupportedException(); }
    }

    protected override string DefaultTypeName
    {
        get { throw new NotSupportedException(); }
    }

    public void Initialize(IShape sourceShape, bool addDefaultTrigger = true)
    {
        // The target must be set first: it supplies the slide for base initialization, and
        // ShapeGuid is needed by the default trigger.
        Shape = sourceShape;
        base.Initialize(sourceShape.Slide);

        // ResetPath runs before SetDefaultBounds, so the subclass lays out its default bounds in
        // target-relative mode with no rotation.
        ResetPath();
        SetDefaultBounds();

        if (addDefaultTrigger)
        {
            AddDefaultTrigger();
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // The cached target object is not written. Only its Guid is, and Shape resolves it again
        // after loading.
        info.AddValue("shapeGuid", ShapeGuid);
        info.AddValue("animationDuration", animationDuration);
        info.AddValue("reversePathDirection", reversePathDirection);
        info.AddValue("autoReverse", autoReverse);
        info.AddValue("relativeStartPoint", relativeStartPoint);
        info.AddValue("orientShapeToPath", orientShapeToPath);
        info.AddValue("originLocked", originLocked);
        info.AddValue("easingDirection", easingDirection);
        info.AddValue("easingType", easingType);
    }

    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);

        ShapeGuid = (Guid)info.GetValue("shapeGuid", typeof(Guid));
        animationDuration = (TimeSpan)info.GetValue("animationDuration", typeof(TimeSpan));
        reversePathDirection = info.GetBoolean("reversePathDirection");
        autoReverse = info.GetBoolean("autoReverse");
        // These four keys are optional. When one is missing, the current field value is kept:
        // false, or the Quadratic/InOut easing defaults. The other keys must be present.
        relativeStartPoint = info.TryGetBoolean("relativeStartPoint", relativeStartPoint);
        orientShapeToPath = info.TryGetBoolean("orientShapeToPath", orientShapeToPath);
        originLocked = info.GetBoolean("originLocked");

        easingDirection = info.TryGetValue("easingDirection", easingDirection);
        easingType = info.TryGetValue("easingType", easingType);
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var root = base.CreateXElement(writer);

        root.Add(
            new XAttribute("shapeG", ShapeGuid),
            new XAttribute("aniDur", animationDuration),
            new XAttribute("reverse", reversePathDirection),
            new XAttribute("autoReverse", autoReverse),
            new XAttribute("relativeStart", relativeStartPoint),
            new XAttribute("orientShape", orientShapeToPath),
            new XAttribute("originLocked", originLocked),
            EnumValue.ToXAttribute("easingDir", easingDirection),
            EnumValue.ToXAttribute("easingType", easingType));

        return root;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // Except for orientShape, each attribute is required. Casting a missing attribute to Guid,
        // TimeSpan or bool throws ArgumentNullException.
        ShapeGuid = (Guid)xelement.Attribute("shapeG");
        animationDuration = (TimeSpan)xelement.Attribute("aniDur");
        reversePathDirection = (bool)xelement.Attribute("reverse");
        autoReverse = (bool)xelement.Attribute("autoReverse");
        relativeStartPoint = (bool)xelement.Attribute("relativeStart");
        orientShapeToPath = xelement.HasAttribute("orientShape") ? (bool)xelement.Attribute("orientShape") : orientShapeToPath;
        originLocked = (bool)xelement.Attribute("originLocked");
        easingDirection = xelement.Attribute<EasingDirection>("easingDir");
        easingType = xelement.Attribute<EasingType>("easingType");
    }

    public override void UpdateGuids(GuidChangedEventArgs e)
    {
        base.UpdateGuids(e);
        if (ShapeGuid == e.OldGuid)
        {
            ShapeGuid = e.NewGuid;
            // Clearing the cache forces the next Shape read to look up the renamed target.
            shape = null;
        }
    }

    public override void Delete()
    {
        base.Delete();
        shape = null;
    }

    public override RectangleF CalculateResizeBounds(RectangleF oldBounds)
    {
        // When the origin is not locked, the resized bounds keep the old top-left corner instead
        // of the calculator's location.
        var bounds = Slide.ResizeCalculator.CalculateBounds(oldBounds, LockAspectRatio);
        if (!OriginLocked)
        {
            bounds.Location = oldBounds.Location;
        }

        return bounds;
    }

    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        return null;
    }

    public override bool SupportsEffect(VisualEffect effect)
    {
        return false;
    }

    public override IAppearance GetAppearance(AppearanceReason reason)
    {
        return Shape.GetAppearance(reason);
    }

    public override void Delete(DeleteReason reason)
    {
        // Removes the Move trigger that Initialize added to the target, so the target keeps no
        // trigger pointing at a deleted path.
        var trigger = FindDefaultTrigger();
        if (trigger != null)
        {
            Shape.Triggers.Remove(trigger);
        }

        base.Delete(reason);
    }

    public float GetEndPointAngle(RectangleF bounds, PointF endPoint)
    {
        using var path = GetPath(bounds);
        // Returns the angle of the last segment minus the angle of the first segment, or 0 when
        // endPoint coincides with the first path point. The path needs at least two points.
        if (endPoint == path.PathPoints[0])
        {
            return 0;
        }

        return path.PathPoints[^2].CalcAngle(path.GetLastPoint()) - path.PathPoints[0].CalcAngle(path.PathPoints[1]);
    }

    protected internal override RectangleF GetBoundsCore(BoundsArgs e)
    {
        var bounds = base.GetBoundsCore(e);
        // Stored bounds are relative to the target's center. For example, stored X,Y (-50, -20)
        // with the target centered at (300, 200) are reported as (250, 180).
        if (!OriginLocked && Shape != null)
        {
            bounds.Offset(CalcPathOrigin());
        }

        return bounds;
    }

    protected internal override void SetBoundsCore(float x, float y, float width, float height, BoundsSpecified specified, BoundsArgs e)
    {
        LayoutUtils.UpdateSpecifiedBounds(this, ref x, ref y, ref width, ref height, specified);

        // This is the inverse of GetBoundsCore: subtracting the target's center stores the
        // position relative to it, after LayoutUtils has settled the specified parts.
        if (!OriginLocked && Shape != null)
        {
            var origin = CalcPathOrigin();
            x -= origin.X;
            y -= origin.Y;
        }

        base.SetBoundsCore(x, y, width, height, specified, e);
    }

    public override bool ShouldShowHandles()
    {
        return !Hidden;
    }

    internal PointF CalcPathOrigin()
    {
        var center = Shape.Location.NormalizeRectangle().Center();
        return center;
    }

    public bool IsVisibleAtTime(int timeMs)
    {
        var shape = Shape;
        if (shape == null)
        {
            return false;
        }

        // Both ends are inclusive. With a window of 1000 to 3000 ms, 3000 is visible and 3001 is
        // not.
        return timeMs >= shape.GetActualStartTime() && timeMs <= shape.GetActualEndTime();
    }
    public void CopyTo(IShape destinationShape)
    {
        // The clone is created in the destination's layer and shape collection, then bound to the
        // destination target.
        var motionPath = (IMotionPath)Clone(new ShapeCloneEventArgs(new CloneEventArgs(destinationShape.Layer, CloneReason.Copy), destinationShape.Shapes));
        motionPath.Shape = destinationShape;

        // A target-relative clone follows the new target automatically. A locked one holds
        // absolute coordinates, so it is shifted by the difference between the two centers: from
        // (100, 100) to (300, 150) moves it by (200, 50).
        if (motionPath.OriginLocked)
        {
            var origin = Shape.Location.Center();
            var newOrigin = destinationShape.Location.Center();

            var newMotionLocation = motionPath.Location;
            newMotionLocation.Offset(newOrigin.X - origin.X, newOrigin.Y - origin.Y);
            motionPath.Location = newMotionLocation;
        }

        // Each Move trigger on the source target that drives this path is copied, with its shape
        // and path Guids rewritten to the copy.
        foreach (var trigger in Shape.Triggers)
        {
            if (trigger.Data.Action == Action.Move && trigger.Data.MotionPathGuid == Guid)
            {
                var clonedTrigger = (ITriggerBase)trigger.Clone();
                clonedTrigger.Data.MoveShapeGuid = motionPath.ShapeGuid;
                clonedTrigger.Data.MotionPathGuid = motionPath.Guid;
                destinationShape.Triggers.Add(clonedTrigger);
            }
        }
    }


    protected override RectangleF CalculatePasteLocation(ShapePasteEventArgs e)
    {
        // base.GetBoundsCore returns the raw stored bounds without the target offset. Only locked,
        // absolute paths take the paste offset, because relative ones already follow their target.
        var bounds = base.GetBoundsCore(BoundsArgs.Empty);
        if (OriginLocked)
        {
            bounds.Offset(e.Offset);
        }

        return bounds;
    }

    protected override void SetPasteLocation(RectangleF newLocation)
    {
        // Writes through the base so the target's center is not subtracted a second time from the
        // raw bounds produced by CalculatePasteLocation.
        base.SetBoundsCore(newLocation.X, newLocation.Y, newLocation.Width, newLocation.Height, BoundsSpecified.All, BoundsArgs.Empty);
    }

    protected void ResetPath()
    {
        // Unlocking first converts any absolute location back to target-relative form before
        // rotation is cleared.
        OriginLocked = false;
        Rotation = 0;
    }

    private void AddDefaultTrigger()
    {
        var trigger = TriggerBaseCreator.Create(data =>
        {
            // The trigger fires when its event is the start event and moves the target shape along
            // this path. FindDefaultTrigger and CopyTo match it by action and path Guid.
            data.OnStringEvent = TriggerEvents.OnStart;
            data.Action = Action.Move;
            data.MoveShapeGuid = ShapeGuid;
            data.MotionPathGuid = Guid;
        });

        Shape.Triggers.Add(trigger);
    }

    private ITriggerBase FindDefaultTrigger()
    {
        // Returns the first Move trigger on the target that references this path, or null when the
        // target has none.
        return Shape.Triggers.Find(trigger => trigger.Data.Action == Action.Move && trigger.Data.MotionPathGuid == Guid);
    }

    string ITimeCollectionItem.Name
    {
        // Reading yields DisplayName, while writing sets base.Name, so a value written here may
        // not read back unchanged.
        get { return DisplayName; }
        set { base.Name = value; }
    }

    IAnimation IMotionPath.CreateAnimation(string id)
    {
        // The animation takes its length from AnimationDuration.
        return new MotionPathAnimation(this)
            .CreateAnimation(id, AnimationDuration);
    }
}
