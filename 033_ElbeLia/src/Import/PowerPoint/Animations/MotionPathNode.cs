/*
 * Turns a PowerPoint motion-path animation, a time node whose child list holds an AnimateMotion
 * element, into a motion path attached to a storyline shape. The constructor reads the
 * AnimateMotion's nested time node, the sign of its speed and its path-edit mode, and hands the
 * nested node and its behavior to the AnimationNode base. AddToStorylineShape creates the path,
 * places and sizes it from the path text, adds it to the shape, refreshes the timeline when a
 * start time is set and may add a click trigger to another shape. Subclasses supply the motion
 * type and path text and can hook configuration and direction.
 */
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Import.Common;
using ElbeLia.Import.PowerPoint.MotionPaths;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Text;
using DocumentFormat.OpenXml.Presentation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Animations;

using OpenXml;

internal abstract class MotionPathNode : AnimationNode
{
    /// <summary>
    /// Returns the first AnimateMotion in the node's child time node list and throws when the list
    /// is missing or holds none. Every helper below goes through it, so such input fails before the
    /// base constructor runs.
    /// </summary>
    private static AnimateMotion AnimateMotion(CommonTimeNode commonTimeNode)
    {
        if (commonTimeNode.ChildTimeNodeList?.GetFirstChild<AnimateMotion>() is not { } animateMotion)
        {
            throw new Exception("Cannot get AnimateMotion");
        }
        return animateMotion;
    }

    /// <summary>
    /// Reaches the time node nested in the AnimateMotion's common behavior. This inner node is the
    /// one whose speed decides ReversePath. Throws when the behavior or its time node is absent.
    /// </summary>
    private static CommonTimeNode AnimationCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        if (AnimateMotion(commonTimeNode).CommonBehavior?.CommonTimeNode is not { } childTimeNode)
        {
            throw new Exception("Cannot get animation CommonTimeNode");
        }
        return childTimeNode;
    }

    /// <summary>
    /// Wraps the motion's single behavior in a one-item list for the base. The null-forgiving
    /// operator relies on argument order: AnimationCommonTimeNode is evaluated first among the base
    /// arguments and throws when the behavior is missing.
    /// </summary>
    private static List<CommonBehavior> CommonBehaviors(CommonTimeNode commonTimeNode)
    {
        return [AnimateMotion(commonTimeNode).CommonBehavior!];
    }

    /// <summary>
    /// Gives the AnimateMotion path attribute as a nullable string. Subclass factories call it
    /// before construction and pass the result back in as pathText.
    /// </summary>
    protected static string? PathTextFromCommonTimeNode(CommonTimeNode commonTimeNode)
    {
        return AnimateMotion(commonTimeNode).Path.Nullable();
    }

    /// <summary>
    /// Chooses the path kind that CreateMotionPath builds and that MotionPathHelper checks for
    /// support and reads the path text for.
    /// </summary>
    private ShapeMotionAnimation MotionType { get; }

    /// <summary>
    /// Set from the inner time node's speed. A negative speed gives true, while zero or a missing
    /// speed gives false.
    /// </summary>
    private bool ReversePath { get; }
        
    /// <summary>
    /// True only when the path edit mode is Fixed. Any other or missing mode leaves the origin
    /// unlocked.
    /// </summary>
    private bool OriginLocked { get; }

    protected string? PathText { get; }

    protected MotionPathNode(ContainerNode parentNode, uint? startTime, CommonTimeNode commonTimeNode,
        ShapeMotionAnimation motionType, string? pathText) :
        base(parentNode, startTime, commonTimeNode,
            AnimationCommonTimeNode(commonTimeNode), CommonBehaviors(commonTimeNode))
    {
        MotionType = motionType;
        var animationCommonTimeNode = AnimationCommonTimeNode(commonTimeNode);
        // A pattern test on a nullable value fails for null, so a missing speed keeps the path
        // forward. A speed of -1 gives true.
        ReversePath = animationCommonTimeNode.Speed.Nullable() is < 0;
        var animateMotion = AnimateMotion(commonTimeNode);
        OriginLocked = animateMotion.PathEditMode.Nullable() == AnimateMotionPathEditModeValues.Fixed;
        PathText = pathText;
    }

    public override void AddToStorylineShape(ImportResizeOptions importResizeOptions, TimingImport timingImport,
        ISlide storylineSlide, IShape storylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById,
        ParagraphHelper paragraphHelper)
    {
        // A null path means the location came out degenerate, so nothing is added to the shape and
        // neither the timeline update nor the trigger happens.
        if (CreateStorylineMotionPath(importResizeOptions, storylineShape) is not { } storylineMotionPath)
        {
            return;
        }
        storylineShape.Animations.MotionPaths.Add(storylineMotionPath);
        if (StartTime.HasValue)
        {
            // Only nodes with an explicit start time touch the shape's timeline.
            UpdateTimelineForShape(storylineShape);
        }
        // Runs after the path is added because the trigger stores the path's Guid.
        AddTriggerToStorylineShape(storylineShape, slideImportedShapesById, storylineMotionPath);
    }

    protected virtual IMotionPath? CreateStorylineMotionPath(ImportResizeOptions importResizeOptions,
        IShape storylineShape)
    {
        // Early configuration runs before placement. The reverse and lock flags are applied only
        // once placement has succeeded.
        var motionPath = CreateMotionPath(MotionType, storylineShape)!;
        EarlyConfigureMotionPath(motionPath);
        if (!LocateMotionPath(importResizeOptions, storylineShape, motionPath))
        {
            return null;
        }
        motionPath.ReversePathDirection = ReversePath;
        motionPath.OriginLocked = OriginLocked;
        return motionPath;
    }

    /// <summary>
    /// Maps each handled ShapeMotionAnimation to a factory-created path initialized for the
    /// animated shape. Circle, Square, EqualTriangle and Trapezoid share IShapeMotionPath and
    /// differ only by ShapeMotionPathType. Any other value throws NotImplementedException.
    /// </summary>
    public static IMotionPath? CreateMotionPath(ShapeMotionAnimation motionAnimation,
        IShape shapeToAnimate)
    {
        return motionAnimation switch
        {
            ShapeMotionAnimation.Lines => ShapeFactory.CreateShape<ILineMotionPath>(shape =>
                shape.Initialize(shapeToAnimate)),
            ShapeMotionAnimation.Arcs => ShapeFactory.CreateShape<IArcMotionPath>(shape =>
                shape.Initialize(shapeToAnimate)),
            ShapeMotionAnimation.Turns => ShapeFactory.CreateShape<ITurnMotionPath>(shape =>
                shape.Initialize(shapeToAnimate)),
            ShapeMotionAnimation.Circle => ShapeFactory.CreateShape<IShapeMotionPath>(shape =>
                shape.Initialize(shapeToAnimate, ShapeMotionPathType.Circle)),
            ShapeMotionAnimation.Square => ShapeFactory.CreateShape<IShapeMotionPath>(shape =>
                shape.Initialize(shapeToAnimate, ShapeMotionPathType.Square)),
            ShapeMotionAnimation.EqualTriangle => ShapeFactory.CreateShape<IShapeMotionPath>(shape =>
                shape.Initialize(shapeToAnimate, ShapeMotionPathType.EqualTriangle)),
            ShapeMotionAnimation.Trapezoid => ShapeFactory.CreateShape<IShapeMotionPath>(shape =>
                shape.Initialize(shapeToAnimate, ShapeMotionPathType.Trapezoid)),
            ShapeMotionAnimation.Freeform => ShapeFactory.CreateShape<ICustomMotionPath>(shape =>
                shape.Initialize(shapeToAnimate)),
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Hook called before placement. The default does nothing.
    /// </summary>
    protected virtual void EarlyConfigureMotionPath(IMotionPath motionPath) { }

    /// <summary>
    /// Direction passed to LocationFromVml. It is null unless a subclass overrides it.
    /// </summary>
    protected virtual MotionPathDirection? DirectionOrNull => null;

    /// <summary>
    /// Returns true without setting Location when MotionPathHelper does not support the type, so
    /// the path keeps its initialized placement. Returns false only when both scaled sizes are
    /// below 0.01.
    /// </summary>
    private bool LocateMotionPath(ImportResizeOptions importResizeOptions, IShape storylineShape,
        IMotionPath motionPath)
    {
        // The factor is created size over presentation size on each axis, and the float cast keeps
        // the division fractional. A created width of 720 over a presentation width of 1440 gives
        // 0.5.
        var storylineScaleFactor = new SizeF(
            (float)importResizeOptions.CreateSize.Width / importResizeOptions.PresentationSize.Width,
            (float)importResizeOptions.CreateSize.Height / importResizeOptions.PresentationSize.Height);
        if (!MotionPathHelper.Supported(MotionType))
        {
            return true;
        }
        // The returned rectangle is relative to the shape's center, which is added next to move it
        // into slide coordinates.
        var location = MotionPathHelper.LocationFromVml(MotionType, PathText,
            importResizeOptions.CreateSize, DirectionOrNull);
        var shapeCenter = storylineShape.Location.Center();
        location.X += shapeCenter.X;
        location.Y += shapeCenter.Y;
        // Only the size is divided by the factor, not the position. With a factor of 0.5, a
        // location width of 100 becomes 200.
        var width = location.Width / storylineScaleFactor.Width;
        var height = location.Height / storylineScaleFactor.Height;
        // So if all sizes are less than 0.01 then return false and don't add animation
        if (Math.Abs(width) < 0.01f && Math.Abs(height) < 0.01f)
        {
            return false;
        }
        // Negative width or height passes through unchanged, because the check above compares
        // absolute values.
        motionPath.Location = new RectangleF(location.Left, location.Top, width, height);
        return true;
    }

    /// <summary>
    /// Adds a trigger only for event-triggered timing that is not next-click and names a triggering
    /// shape id. An id that is absent from the slide's imported shapes is skipped without error.
    /// </summary>
    private void AddTriggerToStorylineShape(IShape animationStorylineShape,
        IReadOnlyDictionary<long, ImportedShape> slideImportedShapesById,
        IMotionPath storylineMotionPath)
    {
        if (EventTimingCondition() is not { TriggeredByEvent: true, TriggeredByNextClick: false,
                TriggeringShapeId: { } triggeringShapeId } timingCondition)
        {
            return;
        }
        if (!slideImportedShapesById.TryGetValue(triggeringShapeId, out var triggeringImportedShape))
        {
            return;
        }
        AddShapeClickTriggerToStorylineShape(animationStorylineShape, triggeringImportedShape.StorylineShape,
            storylineMotionPath);
    }

    /// <summary>
    /// Removes the first trigger on the animated shape that already refers to this path, then adds
    /// an OnClick Move trigger to the triggering shape. The new trigger points at the animated
    /// shape and at the path by their Guids.
    /// </summary>
    private static void AddShapeClickTriggerToStorylineShape(IShape animationStorylineShape,
        IShape triggeringStorylineShape, IMotionPath storylineMotionPath)
    {
        if (animationStorylineShape.Triggers.FirstOrDefault(
                triggerBase => triggerBase.Data.MotionPathGuid == storylineMotionPath.Guid) is { } existingTrigger)
        {
            animationStorylineShape.Triggers.Remove(existingTrigger);
        }
        var storylineTrigger = TriggerBaseCreator.Create();
        storylineTrigger.Data.OnStringEvent = "OnClick";
        storylineTrigger.Data.Action = Zaldaren.Design.Triggers.Action.Move;
        storylineTrigger.Data.MoveShapeGuid = animationStorylineShape.Guid;
        storylineTrigger.Data.MotionPathGuid = storylineMotionPath.Guid;
        triggeringStorylineShape.Triggers.Add(storylineTrigger);
    }
}
