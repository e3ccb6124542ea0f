/*
 * Exposes the animation settings of the current shape selection as nullable static properties, so
 * that a ribbon can show them and write them back. Each getter reads the shapes from
 * FormatterContext.ShapesToAnimate, or the motion paths gathered from FormatterContext.Shapes,
 * takes the first item's value and returns null when any item disagrees, so null means "mixed" or
 * "nothing applicable". Each setter ignores null, opens one undo group from the container-resolved
 * undo manager, registers every object with the group before changing it, and, where timing
 * changes, invalidates the shape's time layer. Motion paths are cached until ClearCachedLists is
 * called, and emphasis edits also keep click triggers in step with the animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Zaldaren.Undo;
using Autofac;

namespace Zaldaren.Design.UI.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Holds only two lazily filled static fields plus the selected emphasis type and context, so every
/// value is computed from the current selection on each read except the motion path list.
/// </summary>
public static class AnimationContext
{
    /// <summary>
    /// Cached after the first resolve from the Autofac container and never reset by this class.
    /// </summary>
    private static IUndoManagerProvider? _undoManagerProvider;
    /// <summary>
    /// Null means "not built yet"; MotionPaths fills it on demand and ClearCachedLists sets it back
    /// to null so that the next read rebuilds it.
    /// </summary>
    private static IReadOnlyList<IMotionPath>? _motionPaths;

    /// <summary>
    /// Resolves IUndoManagerProvider from the global container on first use, so the container must
    /// already be built before any setter here runs.
    /// </summary>
    private static IUndoManagerProvider UndoManagerProvider =>
        _undoManagerProvider ??= Configuration.ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>();

    /// <summary>
    /// Only the provider is cached; the manager is read from it on every access, so a provider that
    /// swaps its manager is followed.
    /// </summary>
    private static IUndoManager UndoManager => UndoManagerProvider.UndoManager;

    /// <summary>
    /// Called after any change that alters a shape's timing, such as a new animation, a new
    /// duration or an added or removed emphasis animation.
    /// </summary>
    public static void InvalidateTimeLayerContext(IShape shape)
    {
        shape.TimeLayerContext.Invalidate();
    }

    /// <summary>
    /// Delegates to FormatterContext rather than to UndoManager.
    /// </summary>
    private static IUndoGroup BeginUndoGrouping(string name)
    {
        return FormatterContext.BeginUndoGrouping(name);
    }

    /// <summary>
    /// Re-read on every access; getters copy it into a local once so that the count check and the
    /// comparisons see the same list.
    /// </summary>
    private static IReadOnlyList<IShape> ShapesToAnimate => FormatterContext.ShapesToAnimate;

    /// <summary>
    /// Must be called when the shape set changes, because MotionPaths otherwise keeps returning the
    /// list built for the earlier set.
    /// </summary>
    internal static void ClearCachedLists()
    {
        _motionPaths = null;
    }

    #region Common

    /// <summary>
    /// OfType drops shapes with no entrance animation and shapes whose entrance animation is
    /// another kind, so the result holds only animations of type T.
    /// </summary>
    private static List<T> GetEntranceAnimations<T>() where T : IShapeAnimation
    {
        return ShapesToAnimate.Select(shape => shape.Animations.Entrance).OfType<T>().ToList();
    }

    /// <summary>
    /// Returns the owning IShapeAnimations rather than the animations, because the setters write
    /// through the combined properties on that object; the filter guarantees Entrance is a non-null
    /// T for each returned item.
    /// </summary>
    private static List<IShapeAnimations> GetShapeAnimationsForEntranceAnimationType<T>() where T : IShapeAnimation
    {
        return ShapesToAnimate.Where(shape => shape.Animations.Entrance is T).Select(shape => shape.Animations).ToList();
    }

    /// <summary>
    /// Captures the settings worth carrying over when an animation is replaced; a null animation
    /// yields all nulls, and Direction is filled only for direction animations while Level and
    /// generation data only for IShapeAnimation.
    /// </summary>
    private static (
        TimeSpan? Duration,
        Direction? Direction,
        AnimateByLevel? AnimateByLevel,
        Ai.AiAnimationGenerationData AiAnimationGenerationData
        ) GetAnimationSettings(IAnimation? animation)
    {
        return (
            animation?.Duration,
            (animation as IShapeDirectionAnimation)?.Direction,
            (animation as IShapeAnimation)?.Level,
            (animation as IShapeAnimation)?.AnimationGenerationData
        );
    }

    /// <summary>
    /// Counterpart of GetAnimationSettings: copies back only the fields that carry a value, so a
    /// null field leaves the fresh animation's own default in place.
    /// </summary>
    private static void SetAnimationSettings(IShapeAnimation? animation,
        (
        TimeSpan? Duration,
        Direction? Direction,
        AnimateByLevel? AnimateByLevel,
        Ai.AiAnimationGenerationData AiAnimationGenerationData
        ) settings)
    {
        // A null animation is skipped entirely, so nothing is copied when the replacement could
        // not be created.
        if (animation != null)
        {
            if (settings.Duration.HasValue)
            {
                animation.Duration = settings.Duration.Value;
            }

            if (settings.AnimateByLevel.HasValue)
            {
                animation.Level = settings.AnimateByLevel.Value;
            }

            // The direction is applied only when the new animation supports one and
            // IsDirectionValidForAnimation accepts it; otherwise the new animation keeps its own
            // default direction.
            if (animation is IShapeDirectionAnimation directionAnimation
                && settings.Direction.HasValue
                && IsDirectionValidForAnimation(animation, settings.Direction.Value))
            {
                directionAnimation.Direction = settings.Direction.Value;
            }

            // Generation data is kept by reference, so the old and new animation share the same
            // object after a replacement.
            if (settings.AiAnimationGenerationData != null)
            {
                animation.AnimationGenerationData = settings.AiAnimationGenerationData;
            }
        }
    }

    /// <summary>
    /// Rejects only one combination, Direction.Auto on an emphasis animation; every other direction
    /// and animation type pair returns true.
    /// </summary>
    private static bool IsDirectionValidForAnimation(IAnimation animation, Direction direction)
    {
        if (direction == Direction.Auto && animation.AnimationType == AnimationType.Emphasis)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Entrance

    /// <summary>
    /// Returns the level shared by every selected shape, or null when the selection is empty or
    /// levels differ; for example three shapes at levels A, A, B give null, while A, A, A give A.
    /// </summary>
    public static AnimateByLevel? ShapeEntranceLevel
    {
        get
        {
            AnimateByLevel? level = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                // The first shape's level is the candidate; the Any check below compares every
                // shape against it, including the first.
                level = shapes[0].Animations.EntranceLevel;
                if (shapes.Any(shape => shape.Animations.EntranceLevel != level))
                {
                    level = null;
                }
            }

            return level;
        }
        set
        {
            // A null write means "mixed" coming back from the ribbon and changes nothing.
            if (value != null)
            {
                // The using declaration closes the undo group when the setter returns, so all
                // shapes change within one undo step.
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    // Each shape's animations are registered with the group before the guard
                    // below, so shapes without an entrance animation are recorded too even though
                    // they are not changed.
                    group.Add(shape.Animations);
                    // Shapes with no entrance animation are skipped, so setting a level never
                    // creates an animation.
                    if (shape.Animations.Entrance != null)
                    {
                        shape.Animations.EntranceLevel = value.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when at least one shape is selected and every selected shape supports an entrance
    /// animation; an empty selection gives false.
    /// </summary>
    public static bool ShapeSupportsEntranceAnimation
    {
        get
        {
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                if (shapes.Any(shape => !shape.SupportsEntranceAnimation))
                {
                    return false;
                }
            }

            // Reached with a non-empty list only when every shape passed the check, so the count
            // test alone decides between true and false here.
            return shapes.Count > 0;
        }
    }

    /// <summary>
    /// Same rule as ShapeSupportsEntranceAnimation applied to
    /// SupportsEntranceAnimationByFirstLevel: false for an empty selection or for any shape that
    /// lacks support.
    /// </summary>
    public static bool ShapeSupportsEntranceAnimationByFirstLevel
    {
        get
        {
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                if (shapes.Any(shape => !shape.SupportsEntranceAnimationByFirstLevel))
                {
                    return false;
                }
            }

            return shapes.Count > 0;
        }
    }

    /// <summary>
    /// Returns the entrance animation kind shared by all shapes or null when they differ; unlike
    /// the other getters an empty selection yields ShapeAnimation.None rather than null.
    /// </summary>
    public static ShapeAnimation? ShapeEntranceAnimation
    {
        get
        {
            ShapeAnimation? animation = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                animation = shapes[0].Animations.EntranceShapeAnimation;
                if (shapes.Any(shape => shape.Animations.EntranceShapeAnimation != animation))
                {
                    animation = null;
                }
            }
            else
            {
                // An empty selection is reported as "no animation" instead of "mixed".
                animation = ShapeAnimation.None;
            }

            return animation;
        }
        // Replaces each shape's entrance animation with a new instance of the chosen kind while
        // carrying over duration, level, direction and generation data where the new kind accepts
        // them.
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);

                    // The settings must be read before the assignment below, because after it the
                    // old animation is no longer reachable through the shape.
                    var animationSettings = GetAnimationSettings(shape.Animations.Entrance);
                    // The second argument is false here and true in ShapeExitAnimation, which is
                    // the only difference between the two creation calls.
                    shape.Animations.Entrance = AnimationCreator.CreateAnimation(value.Value, false);
                    // For example an old animation with a half-second duration and a left
                    // direction passes the duration to any new kind, but passes the direction only
                    // if the new kind is a direction animation.
                    SetAnimationSettings(shape.Animations.Entrance, animationSettings);
                    // The new animation can differ in duration, so the shape's time layer is
                    // refreshed after every replacement.
                    InvalidateTimeLayerContext(shape);
                }
            }
        }
    }

    /// <summary>
    /// Shared entrance duration of all selected shapes, or null when the selection is empty or the
    /// durations differ.
    /// </summary>
    public static TimeSpan? ShapeEntranceDuration
    {
        get
        {
            TimeSpan? duration = null;

            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                duration = shapes[0].Animations.EntranceDuration;
                if (shapes.Any(shape => shape.Animations.EntranceDuration != duration))
                {
                    duration = null;
                }
            }

            return duration;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);
                    if (shape.Animations.Entrance != null)
                    {
                        // Only shapes that already have an entrance animation get the new
                        // duration.
                        shape.Animations.EntranceDuration = value.Value;
                        // Duration changes the timing, so the time layer is invalidated for each
                        // changed shape; shapes that were skipped keep their context.
                        InvalidateTimeLayerContext(shape);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared entrance direction, or null when empty or mixed; shapes without a direction animation
    /// still take part in the comparison through EntranceDirection.
    /// </summary>
    public static Direction? ShapeEntranceDirection
    {
        get
        {
            Direction? direction = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                direction = shapes[0].Animations.EntranceDirection;
                if (shapes.Any(shape => shape.Animations.EntranceDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);
                    // Only entrance animations that implement IShapeDirectionAnimation receive the
                    // direction; others are registered with the group but left unchanged.
                    if (shape.Animations.Entrance is IShapeDirectionAnimation)
                    {
                        shape.Animations.EntranceDirection = value.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Considers only shapes whose entrance is a split animation, so other shapes neither block nor
    /// affect the result; two split shapes with the same direction plus one shape of another kind
    /// still give that direction.
    /// </summary>
    public static SplitDirection? ShapeEntranceSplitDirection
    {
        get
        {
            SplitDirection? direction = null;

            // An empty list, meaning no split entrance in the selection, leaves the result null.
            var splitAnimations = GetEntranceAnimations<IShapeSplitAnimation>();

            if (splitAnimations.Any())
            {
                direction = splitAnimations[0].SplitDirection;
                if (splitAnimations.Any(splitAnimation => splitAnimation.SplitDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                // Writes only to shapes whose entrance is a split animation; shapes with other
                // entrance kinds are left out of the undo group as well.
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeSplitAnimation>())
                {
                    // The null-forgiving operator relies on the filter above, which only returns
                    // animations whose Entrance is an IShapeSplitAnimation; here the animation
                    // itself, not the owning collection, is registered for undo.
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceSplitAnimationSplitDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Same first-value-or-null rule over wipe entrance animations only; an empty or mixed set
    /// gives null and the setter touches only shapes whose entrance is a wipe.
    /// </summary>
    public static WipeDirection? ShapeEntranceWipeDirection
    {
        get
        {
            WipeDirection? direction = null;

            var wipeAnimations = GetEntranceAnimations<IShapeWipeAnimation>();

            if (wipeAnimations.Any())
            {
                direction = wipeAnimations[0].WipeDirection;
                if (wipeAnimations.Any(wipeAnimation => wipeAnimation.WipeDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeWipeAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceWipeAnimationWipeDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Mask direction of the shape-mask entrance animations, null when there are none or when they
    /// differ.
    /// </summary>
    public static ShapeMaskDirection? ShapeEntranceShapeMaskDirection
    {
        get
        {
            ShapeMaskDirection? direction = null;

            var maskAnimations = GetEntranceAnimations<IShapeMaskAnimation>();

            if (maskAnimations.Any())
            {
                direction = maskAnimations[0].MaskDirection;
                if (maskAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.MaskDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                // The write goes through the shape's animation collection property, while the undo
                // group records the mask animation object below it.
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeMaskAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceShapeMaskAnimationShapeMaskDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared mask of the shape-mask entrance animations; reads and writes the same filtered set as
    /// ShapeEntranceShapeMaskDirection.
    /// </summary>
    public static ShapeMask? ShapeEntranceShapeMask
    {
        get
        {
            ShapeMask? mask = null;

            var maskAnimations = GetEntranceAnimations<IShapeMaskAnimation>();

            if (maskAnimations.Any())
            {
                mask = maskAnimations[0].Mask;
                if (maskAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.Mask != mask))
                {
                    mask = null;
                }
            }

            return mask;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeMaskAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceShapeMaskAnimationShapeMask = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spoke count shared by the wheel entrance animations, null when no shape has one or when
    /// counts differ.
    /// </summary>
    public static SpokeCount? ShapeEntranceSpokeCount
    {
        get
        {
            SpokeCount? spokeCount = null;

            var wheelAnimations = GetEntranceAnimations<IShapeWheelAnimation>();

            if (wheelAnimations.Any())
            {
                spokeCount = wheelAnimations[0].SpokeCount;
                if (wheelAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.SpokeCount != spokeCount))
                {
                    spokeCount = null;
                }
            }

            return spokeCount;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeWheelAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceWheelAnimationSpokeCount = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Direction of the random bars entrance animations, following the same filtered comparison as
    /// the other type-specific properties.
    /// </summary>
    public static RandomBarsDirection? ShapeEntranceRandomBarsDirection
    {
        get
        {
            RandomBarsDirection? direction = null;

            var randomBarsAnimations = GetEntranceAnimations<IShapeRandomBarsAnimation>();

            if (randomBarsAnimations.Any())
            {
                direction = randomBarsAnimations[0].RandomBarsDirection;
                if (randomBarsAnimations.Any(randomBarsAnimation => randomBarsAnimation.RandomBarsDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeRandomBarsAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceRandomBarsAnimationRandomBarsDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Vanishing point shared by the zoom entrance animations, or null when there are none or they
    /// disagree.
    /// </summary>
    public static VanishingPoint? ShapeEntranceVanishingPoint
    {
        get
        {
            VanishingPoint? vanishingPoint = null;

            var zoomAnimations = GetEntranceAnimations<IShapeZoomAnimation>();

            if (zoomAnimations.Any())
            {
                vanishingPoint = zoomAnimations[0].VanishingPoint;
                if (zoomAnimations.Any(zoomAnimation => zoomAnimation.VanishingPoint != vanishingPoint))
                {
                    vanishingPoint = null;
                }
            }

            return vanishingPoint;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeZoomAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceZoomAnimationVanishingPoint = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spin direction of the spin entrance animations; read and written over the same filtered set
    /// as ShapeEntranceSpinAmount.
    /// </summary>
    public static SpinDirection? ShapeEntranceSpinDirection
    {
        get
        {
            SpinDirection? direction = null;

            var spinAnimations = GetEntranceAnimations<IShapeSpinAnimation>();

            if (spinAnimations.Any())
            {
                direction = spinAnimations[0].SpinDirection;
                if (spinAnimations.Any(spinAnimation => spinAnimation.SpinDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeSpinAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceSpinAnimationSpinDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spin amount of the spin entrance animations, null when empty or mixed; the setter changes
    /// the amount only and leaves the spin direction untouched.
    /// </summary>
    public static SpinAmount? ShapeEntranceSpinAmount
    {
        get
        {
            SpinAmount? spinAmount = null;

            var spinAnimations = GetEntranceAnimations<IShapeSpinAnimation>();

            if (spinAnimations.Any())
            {
                spinAmount = spinAnimations[0].SpinAmount;
                if (spinAnimations.Any(spinAnimation => spinAnimation.SpinAmount != spinAmount))
                {
                    spinAmount = null;
                }
            }

            return spinAmount;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeSpinAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceSpinAnimationSpinAmount = value.Value;
                }
            }
        }
    }

    #endregion Entrance

    #region Motion path

    /// <summary>
    /// Built on first read and reused by every motion path getter and setter until ClearCachedLists
    /// resets the field.
    /// </summary>
    internal static IReadOnlyList<IMotionPath> MotionPaths => _motionPaths ??= GetMotionPaths();

    /// <summary>
    /// Collects distinct motion paths from all shapes: a shape that is itself a motion path
    /// contributes itself, any other shape contributes the motion paths in its animations.
    /// </summary>
    private static IReadOnlyList<IMotionPath> GetMotionPaths()
    {
        var motionPaths = new List<IMotionPath>();
        // Walks FormatterContext.Shapes, not ShapesToAnimate, so the motion path set can differ
        // from the shapes that the entrance and exit properties act on.
        foreach (var shape in FormatterContext.Shapes)
        {
            // A motion path shape is added as is and its own Animations.MotionPaths are not
            // visited in this branch.
            if (shape is IMotionPath motionPath)
            {
                // List.Contains keeps one entry per path when the same path is reached through
                // both a path shape and the shape it animates; the check is linear, so the build
                // is quadratic in the number of paths.
                if (!motionPaths.Contains(motionPath))
                {
                    motionPaths.Add(motionPath);
                }
            }
            else
            {
                // The loop variable is typed as IMotionPath, so each item of the collection is
                // cast to it while enumerating.
                foreach (IMotionPath shapeMotionPath in shape.Animations.MotionPaths)
                {
                    if (!motionPaths.Contains(shapeMotionPath))
                    {
                        motionPaths.Add(shapeMotionPath);
                    }
                }
            }
        }

        return motionPaths;
    }

    /// <summary>
    /// Shared animation duration of all cached motion paths, or null when there are none or they
    /// differ.
    /// </summary>
    public static TimeSpan? MotionPathDuration
    {
        get
        {
            TimeSpan? duration = null;

            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                duration = motionPaths.First().AnimationDuration;
                if (motionPaths.Any(motionPath => motionPath.AnimationDuration != duration))
                {
                    duration = null;
                }
            }

            return duration;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.AnimationDuration = value.Value;
                    // The time layer that is invalidated belongs to the path's Shape, which is
                    // where the timing change shows.
                    InvalidateTimeLayerContext(motionPath.Shape);
                }
            }
        }
    }

    /// <summary>
    /// Shared reverse-path flag; null means no paths or a mix of reversed and forward paths, and a
    /// null write leaves every path as it is.
    /// </summary>
    public static bool? MotionReversePath
    {
        get
        {
            bool? reverse = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                reverse = motionPaths.First().ReversePathDirection;
                if (motionPaths.Any(motionPath => motionPath.ReversePathDirection != reverse))
                {
                    reverse = null;
                }
            }

            return reverse;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.ReversePathDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared relative start point flag over the cached motion paths, null when empty or mixed.
    /// </summary>
    public static bool? MotionRelativeStartPoint
    {
        get
        {
            bool? relativeStartPoint = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                relativeStartPoint = motionPaths.First().RelativeStartPoint;
                if (motionPaths.Any(motionPath => motionPath.RelativeStartPoint != relativeStartPoint))
                {
                    relativeStartPoint = null;
                }
            }

            return relativeStartPoint;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.RelativeStartPoint = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared orient-to-path flag, read and written over the same cached list as the other motion
    /// path properties.
    /// </summary>
    public static bool? MotionOrientShapeToPath
    {
        get
        {
            bool? orientShapeToPath = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                orientShapeToPath = motionPaths.First().OrientShapeToPath;
                if (motionPaths.Any(motionPath => motionPath.OrientShapeToPath != orientShapeToPath))
                {
                    orientShapeToPath = null;
                }
            }

            return orientShapeToPath;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.OrientShapeToPath = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared origin-locked flag of the cached motion paths; null for no paths or a mix of locked
    /// and unlocked ones.
    /// </summary>
    public static bool? MotionPathOriginLocked
    {
        get
        {
            bool? locked = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                locked = motionPaths.First().OriginLocked;
                if (motionPaths.Any(motionPath => motionPath.OriginLocked != locked))
                {
                    locked = null;
                }
            }

            return locked;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.OriginLocked = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared easing direction of the motion paths, with the same first-value-or-null rule.
    /// </summary>
    public static EasingDirection? MotionPathEasingDirection
    {
        get
        {
            EasingDirection? easingDirection = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                easingDirection = motionPaths.First().EasingDirection;
                if (motionPaths.Any(motionPath => motionPath.EasingDirection != easingDirection))
                {
                    easingDirection = null;
                }
            }

            return easingDirection;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.EasingDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared easing type of the motion paths; this setter changes only the type and leaves the
    /// easing direction as it was.
    /// </summary>
    public static EasingType? MotionPathEasingType
    {
        get
        {
            EasingType? easingType = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                easingType = motionPaths.First().EasingType;
                if (motionPaths.Any(motionPath => motionPath.EasingType != easingType))
                {
                    easingType = null;
                }
            }

            return easingType;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    group.Add(motionPath);
                    motionPath.EasingType = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Returns a direction only when every cached path is a direction motion path and all share the
    /// same direction; a single path of another kind makes the result null.
    /// </summary>
    public static MotionPathDirection? MotionPathDirection
    {
        get
        {
            MotionPathDirection? direction = null;
            var motionPaths = MotionPaths;
            if (motionPaths.Any())
            {
                // All is checked first, so a mixed set of path kinds is reported as null even when
                // the direction paths among them agree.
                if (motionPaths.All(motionPath => motionPath is IDirectionMotionPath))
                {
                    var directionMotionPaths = motionPaths.OfType<IDirectionMotionPath>().ToList();
                    direction = directionMotionPaths.First().Direction;
                    if (directionMotionPaths.Any(motionPath => motionPath.Direction != direction))
                    {
                        direction = null;
                    }
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var motionPath in MotionPaths)
                {
                    // The setter is looser than the getter: it changes every direction path and
                    // skips the others, so the value is applied even when the getter would have
                    // shown null.
                    if (motionPath is IDirectionMotionPath diretionMotionPath)
                    {
                        group.Add(diretionMotionPath);
                        diretionMotionPath.Direction = value.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the concrete runtime type shared by all motion paths, or null when there are none or
    /// they differ; GetType compares exact types, so a derived type counts as different from its
    /// base.
    /// </summary>
    public static Type? MotionPathType
    {
        get
        {
            var motionPaths = MotionPaths;
            if (motionPaths.Count > 0)
            {
                var type = motionPaths.First().GetType();
                if (motionPaths.Any(m => m.GetType() != type))
                {
                    return null;
                }

                return type;
            }

            return null;
        }
    }

    /// <summary>
    /// False while a shape state is active, otherwise true only for a non-empty selection in which
    /// every shape supports motion path animation.
    /// </summary>
    public static bool ShapeSupportsMotionPathAnimation
    {
        get
        {
            // An active CurrentShapeState disables motion paths before the selection is inspected.
            if (ProjectProvider.CurrentShapeState != null)
            {
                return false;
            }

            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                if (shapes.Any(shape => !shape.SupportsMotionPathAnimation))
                {
                    return false;
                }
            }

            return shapes.Count > 0;
        }
    }

    #endregion Motionpath

    #region Emphasis

    /// <summary>
    /// False while a shape state is active, otherwise true when every shape to animate supports
    /// emphasis animation.
    /// </summary>
    internal static bool ShapeSupportsEmphasisAnimation
    {
        get
        {
            if (ProjectProvider.CurrentShapeState != null)
            {
                return false;
            }
            else
            {
                // All returns true for an empty sequence, so with no shapes selected and no active
                // shape state this property is true, unlike the other Supports properties.
                return ShapesToAnimate.All(shape => shape.SupportsEmphasisAnimation);
            }
        }
    }

    /// <summary>
    /// Returns the emphasis types present on every selected shape: if one shape has types X and Y
    /// and another has only X, the result is X; an empty selection gives an empty list.
    /// </summary>
    internal static IList<ShapeEmphasisAnimation> GetCommonSelectedEmphasisAnimationTypes()
    {
        var shapes = ShapesToAnimate;
        return shapes.Select(shape => shape.Animations.EmphasisAnimations).SelectMany(a => a)
            .Select(emphasisAnimation => emphasisAnimation.EmphasisType)
            .Distinct()
            .Where(emphasisType => shapes.All(shape => shape.Animations.EmphasisAnimations.Any(emphasisAnimation => emphasisAnimation.EmphasisType == emphasisType)))
            .ToList();
    }

    /// <summary>
    /// Gathers the emphasis animations of the selected type from all shapes; the HashSet keeps each
    /// instance once even when it is reached through more than one shape.
    /// </summary>
    internal static IList<IShapeEmphasisAnimation> GetSelectedEmphasisAnimations()
    {
        var result = new HashSet<IShapeEmphasisAnimation>();

        foreach (var shape in ShapesToAnimate)
        {
            result.UnionWith(shape.Animations.EmphasisAnimations.Where(animation => animation.EmphasisType == SelectedEmphasisAnimationType));
        }

        return result.ToList();
    }

    /// <summary>
    /// Set by AddEmphasisAnimation and read by the removal members and
    /// GetSelectedEmphasisAnimations; it stays set after its animations are removed.
    /// </summary>
    internal static ShapeEmphasisAnimation? SelectedEmphasisAnimationType { get; set; }

    /// <summary>
    /// Adds an emphasis animation of the given type to each selected shape that does not already
    /// have one, so no shape ends up with two of the same type.
    /// </summary>
    internal static void AddEmphasisAnimation(ShapeEmphasisAnimation emphasisType)
    {
        using (var group = UndoManager.BeginUndoGrouping(Resources.Animation))
        {
            // Shapes that already carry this type are filtered out before the loop, so running the
            // command twice adds nothing the second time.
            foreach (var shape in ShapesToAnimate.Where(shape =>
                         shape.Animations.EmphasisAnimations.All(animation => animation.EmphasisType != emphasisType)))
            {
                // The shape's emphasis collection is registered before the overload below adds the
                // animation and its trigger.
                group.Add(shape.Animations.EmphasisAnimations);
                AddEmphasisAnimation(shape, emphasisType);
            }

            // The type becomes selected even when every shape already had it and nothing was
            // added.
            SelectedEmphasisAnimationType = emphasisType;
            // The notification runs inside the using block, before the undo group is closed.
            Command.NotifyShapeAnimationChanged();
        }
    }

    /// <summary>
    /// Creates one emphasis animation, adds it to the shape, and adds an on-click trigger that
    /// points back to it by shape and animation Guid; it opens no undo group, so callers that need
    /// undo must register the shape first.
    /// </summary>
    public static IShapeEmphasisAnimation AddEmphasisAnimation(IShape shape, ShapeEmphasisAnimation emphasisType,
        TimeSpan? duration = default)
    {
        var emphasisAnimation = EmphasisAnimationFactory.CreateEmphasisAnimation(emphasisType);
        // Without a duration the animation keeps whatever the factory set.
        if (duration.HasValue)
        {
            emphasisAnimation.Duration = duration.Value;
        }

        shape.Animations.EmphasisAnimations.Add(emphasisAnimation);
        InvalidateTimeLayerContext(shape);
        // The trigger links to the animation only through the two Guids, which is how
        // RemoveEmphasisAnimation later finds and removes it.
        var triggerBase = TriggerBaseCreator.Create(data =>
        {
            data.OnStringEvent = "OnClick";
            data.Action = Triggers.Action.Emphasize;
            data.EmphasisAnimationData = new Triggers.EmphasisAnimationData
            {
                ShapeGuid = shape.Guid,
                EmphasisAnimationGuid = emphasisAnimation.Guid
            };
        });

        // The trigger is stored on the same shape that owns the animation, which is where the
        // default removal path searches.
        shape.Triggers.Add(triggerBase);
        return emphasisAnimation;
    }

    /// <summary>
    /// True when an emphasis type is selected and one of the shapes to animate has an emphasis
    /// animation of that type, so that RemoveSelectedEmphasisAnimationType has one to remove.
    /// </summary>
    internal static bool CanRemoveSelectedEmphasisAnimationType =>
        SelectedEmphasisAnimationType.HasValue &&
        ShapesToAnimate.Any(shape => shape.Animations.EmphasisAnimations.Any(animation => animation.EmphasisType == SelectedEmphasisAnimationType));

    /// <summary>
    /// Removes every emphasis animation of the selected type from every selected shape, together
    /// with its trigger, as a single undo step; it returns at once when no type is selected.
    /// </summary>
    internal static void RemoveSelectedEmphasisAnimationType()
    {
        if (!SelectedEmphasisAnimationType.HasValue)
        {
            return;
        }

        using var group = UndoManager.BeginUndoGrouping(Resources.DeleteEmphasisAnimationHistoryTransaction);
        foreach (var shape in FormatterContext.ShapesToAnimate)
        {
            // ToList takes a snapshot, because RemoveEmphasisAnimation removes from the same
            // EmphasisAnimations collection that is being filtered and would otherwise change it
            // during enumeration.
            foreach (var shapeEmphasisAnimation in
                     shape.Animations.EmphasisAnimations.Where(
                         animation => animation.EmphasisType == SelectedEmphasisAnimationType).ToList())
            {
                // The collection is registered once per removed animation, so a shape with several
                // matches is added to the group several times.
                group.Add(shape.Animations.EmphasisAnimations);
                RemoveEmphasisAnimation(shape, shapeEmphasisAnimation);
            }
        }

        // Called before the using declaration closes the group at the end of the method.
        Command.NotifyShapeAnimationChanged();
    }

    /// <summary>
    /// Removes the trigger tied to the animation and then the animation itself; with
    /// removeAllTriggers every matching trigger on the root slide is removed, otherwise only the
    /// first match on this shape.
    /// </summary>
    public static void RemoveEmphasisAnimation(IShape shape,
        IShapeEmphasisAnimation emphasisAnimation, bool removeAllTriggers = false)
    {
        if (removeAllTriggers)
        {
            // Matching is by action and animation Guid; the action test comes first, so
            // EmphasisAnimationData is only read for emphasize triggers, and a shape with no slide
            // yields an empty sequence.
            var triggers = shape.Slide?.RootSlide.GetAllTriggers().Where(trigger => trigger.Data.Action == Triggers.Action.Emphasize && trigger.Data.EmphasisAnimationData.EmphasisAnimationGuid == emphasisAnimation.Guid) ??
                           Array.Empty<ITriggerBase>();
            foreach (var trigger in triggers)
            {
                // Each trigger is removed through its own Owner, so triggers held by other shapes
                // on the slide are removed too; a trigger with no owner is left alone.
                trigger.Owner?.Remove(trigger);
            }
        }
        else
        {
            // Find returns the first match only, so a second trigger for the same animation on
            // this shape would remain.
            var item = shape.Triggers.Find(trigger =>
                trigger.Data.Action == Triggers.Action.Emphasize &&
                trigger.Data.EmphasisAnimationData.EmphasisAnimationGuid == emphasisAnimation.Guid);

            if (item != null)
            {
                shape.Triggers.Remove(item);
            }
        }

        // The animation is removed after its triggers in both branches, then the time layer is
        // refreshed because the shape's timeline changed.
        shape.Animations.EmphasisAnimations.Remove(emphasisAnimation);
        InvalidateTimeLayerContext(shape);
    }

    /// <summary>
    /// A single instance created with the type and never replaced, shared by every user of this
    /// class.
    /// </summary>
    internal static EmphasisAnimationContext SelectedEmphasisAnimationContext { get; } =
        new EmphasisAnimationContext();

    #endregion Emphasis

    #region Exit

    /// <summary>
    /// Exit counterpart of GetEntranceAnimations: drops shapes without an exit animation or with
    /// one of another kind.
    /// </summary>
    private static List<T> GetExitAnimations<T>() where T : IShapeAnimation
    {
        return ShapesToAnimate.Select(shape => shape.Animations.Exit).OfType<T>().ToList();
    }

    /// <summary>
    /// Exit counterpart of GetShapeAnimationsForEntranceAnimationType; every returned item has a
    /// non-null Exit of type T.
    /// </summary>
    private static List<IShapeAnimations> GetShapeAnimationsForExitAnimationType<T>() where T : IShapeAnimation
    {
        return ShapesToAnimate.Where(shape => shape.Animations.Exit is T).Select(shape => shape.Animations).ToList();
    }

    /// <summary>
    /// Gets or sets the exit group level.
    /// </summary>
    public static AnimateByLevel? ShapeExitLevel
    {
        // Null when no shapes are selected or when their exit levels differ, otherwise the level
        // shared by all.
        get
        {
            AnimateByLevel? level = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                level = shapes[0].Animations.ExitLevel;
                if (shapes.Any(shape => shape.Animations.ExitLevel != level))
                {
                    level = null;
                }
            }

            return level;
        }
        // Ignores null; registers every shape for undo but changes the level only where an exit
        // animation exists.
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);
                    if (shape.Animations.Exit != null)
                    {
                        shape.Animations.ExitLevel = value.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only for a non-empty selection in which every shape supports an exit animation.
    /// </summary>
    public static bool ShapeSupportsExitAnimation
    {
        get
        {
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                if (shapes.Any(shape => !shape.SupportsExitAnimation))
                {
                    return false;
                }
            }

            return shapes.Count > 0;
        }
    }

    /// <summary>
    /// Same rule over SupportsExitAnimationByFirstLevel; an empty selection gives false.
    /// </summary>
    public static bool ShapeSupportsExitAnimationByFirstLevel
    {
        get
        {
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                if (shapes.Any(shape => !shape.SupportsExitAnimationByFirstLevel))
                {
                    return false;
                }
            }

            return shapes.Count > 0;
        }
    }

    /// <summary>
    /// Shared exit animation kind, null when the kinds differ.
    /// </summary>
    public static ShapeAnimation? ShapeExitAnimation
    {
        get
        {
            ShapeAnimation? animation = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                animation = shapes[0].Animations.ExitShapeAnimation;
                if (shapes.Any(shape => shape.Animations.ExitShapeAnimation != animation))
                {
                    animation = null;
                }
            }
            else
            {
                // With no shapes selected the ribbon sees "no animation" rather than "mixed".
                animation = ShapeAnimation.None;
            }

            return animation;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);

                    // The old exit settings are captured before the replacement, as in
                    // ShapeEntranceAnimation.
                    var animationSettings = GetAnimationSettings(shape.Animations.Exit);
                    // The second argument is true here, which is the only difference from the
                    // entrance replacement.
                    shape.Animations.Exit = AnimationCreator.CreateAnimation(value.Value, true);
                    SetAnimationSettings(shape.Animations.Exit, animationSettings);
                    InvalidateTimeLayerContext(shape);
                }
            }
        }
    }

    /// <summary>
    /// Shared exit duration of all selected shapes, or null when empty or mixed.
    /// </summary>
    public static TimeSpan? ShapeExitDuration
    {
        get
        {
            TimeSpan? duration = null;

            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                duration = shapes[0].Animations.ExitDuration;
                if (shapes.Any(shape => shape.Animations.ExitDuration != duration))
                {
                    duration = null;
                }
            }

            return duration;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);
                    if (shape.Animations.Exit != null)
                    {
                        shape.Animations.ExitDuration = value.Value;
                        // Only shapes whose exit duration actually changed have their time layer
                        // invalidated.
                        InvalidateTimeLayerContext(shape);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared exit direction, or null when the selection is empty or the directions differ.
    /// </summary>
    public static Direction? ShapeExitDirection
    {
        get
        {
            Direction? direction = null;
            var shapes = ShapesToAnimate;
            if (shapes.Count > 0)
            {
                direction = shapes[0].Animations.ExitDirection;
                if (shapes.Any(shape => shape.Animations.ExitDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shape in ShapesToAnimate)
                {
                    group.Add(shape.Animations);
                    // The guard here tests IDirectionAnimation, whereas ShapeEntranceDirection
                    // tests IShapeDirectionAnimation; only exit animations passing this test
                    // receive the value.
                    if (shape.Animations.Exit is IDirectionAnimation)
                    {
                        shape.Animations.ExitDirection = value.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shared split direction of the split exit animations only; shapes with other exit kinds are
    /// ignored on both read and write.
    /// </summary>
    public static SplitDirection? ShapeExitSplitDirection
    {
        get
        {
            SplitDirection? direction = null;

            var splitAnimations = GetExitAnimations<IShapeSplitAnimation>();

            if (splitAnimations.Any())
            {
                direction = splitAnimations[0].SplitDirection;
                if (splitAnimations.Any(splitAnimation => splitAnimation.SplitDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeSplitAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitSplitAnimationSplitDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared wipe direction of the wipe exit animations, null when there are none or they differ.
    /// </summary>
    public static WipeDirection? ShapeExitWipeDirection
    {
        get
        {
            WipeDirection? direction = null;

            var wipeAnimations = GetExitAnimations<IShapeWipeAnimation>();

            if (wipeAnimations.Any())
            {
                direction = wipeAnimations[0].WipeDirection;
                if (wipeAnimations.Any(wipeAnimation => wipeAnimation.WipeDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeWipeAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitWipeAnimationWipeDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Mask direction of the shape-mask exit animations, following the same filtered rule.
    /// </summary>
    public static ShapeMaskDirection? ShapeExitShapeMaskDirection
    {
        get
        {
            ShapeMaskDirection? direction = null;

            var maskAnimations = GetExitAnimations<IShapeMaskAnimation>();

            if (maskAnimations.Any())
            {
                direction = maskAnimations[0].MaskDirection;
                if (maskAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.MaskDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeMaskAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitShapeMaskAnimationShapeMaskDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Shared mask of the shape-mask exit animations, over the same set as
    /// ShapeExitShapeMaskDirection.
    /// </summary>
    public static ShapeMask? ShapeExitShapeMask
    {
        get
        {
            ShapeMask? mask = null;

            var maskAnimations = GetExitAnimations<IShapeMaskAnimation>();

            if (maskAnimations.Any())
            {
                mask = maskAnimations[0].Mask;
                if (maskAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.Mask != mask))
                {
                    mask = null;
                }
            }

            return mask;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeMaskAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitShapeMaskAnimationShapeMask = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spoke count shared by the wheel exit animations, or null when empty or mixed.
    /// </summary>
    public static SpokeCount? ShapeExitSpokeCount
    {
        get
        {
            SpokeCount? spokeCount = null;

            var wheelAnimations = GetExitAnimations<IShapeWheelAnimation>();

            if (wheelAnimations.Any())
            {
                spokeCount = wheelAnimations[0].SpokeCount;
                if (wheelAnimations.Any(shapeMaskAnimation => shapeMaskAnimation.SpokeCount != spokeCount))
                {
                    spokeCount = null;
                }
            }

            return spokeCount;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeWheelAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitWheelAnimationSpokeCount = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Random bars direction of the exit animations of that kind, null when none or mixed.
    /// </summary>
    public static RandomBarsDirection? ShapeExitRandomBarsDirection
    {
        get
        {
            RandomBarsDirection? direction = null;

            var randomBarsAnimations = GetExitAnimations<IShapeRandomBarsAnimation>();

            if (randomBarsAnimations.Any())
            {
                direction = randomBarsAnimations[0].RandomBarsDirection;
                if (randomBarsAnimations.Any(randomBarsAnimation => randomBarsAnimation.RandomBarsDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeRandomBarsAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitRandomBarsAnimationRandomBarsDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Vanishing point shared by the zoom exit animations.
    /// </summary>
    public static VanishingPoint? ShapeExitVanishingPoint
    {
        get
        {
            VanishingPoint? vanishingPoint = null;

            var zoomAnimations = GetExitAnimations<IShapeZoomAnimation>();

            if (zoomAnimations.Any())
            {
                vanishingPoint = zoomAnimations[0].VanishingPoint;
                if (zoomAnimations.Any(zoomAnimation => zoomAnimation.VanishingPoint != vanishingPoint))
                {
                    vanishingPoint = null;
                }
            }

            return vanishingPoint;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeZoomAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitZoomAnimationVanishingPoint = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Float direction of the float exit animations; the entrance counterpart follows directly
    /// below.
    /// </summary>
    public static FloatDirection? ShapeExitFloatDirection
    {
        get
        {
            FloatDirection? direction = null;

            var floatAnimations = GetExitAnimations<IShapeFloatAnimation>();

            if (floatAnimations.Any())
            {
                direction = floatAnimations[0].FloatDirection;
                if (floatAnimations.Any(floatAnimation => floatAnimation.FloatDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeFloatAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitFloatAnimationFloatDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Float direction of the float entrance animations, using the entrance helpers although it
    /// sits among the exit members.
    /// </summary>
    public static FloatDirection? ShapeEntranceFloatDirection
    {
        get
        {
            FloatDirection? direction = null;

            var floatAnimations = GetEntranceAnimations<IShapeFloatAnimation>();

            if (floatAnimations.Any())
            {
                direction = floatAnimations[0].FloatDirection;
                if (floatAnimations.Any(floatAnimation => floatAnimation.FloatDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForEntranceAnimationType<IShapeFloatAnimation>())
                {
                    group.Add(shapeAnimations.Entrance!);
                    shapeAnimations.EntranceFloatAnimationFloatDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spin direction of the spin exit animations, null when there are none or they disagree.
    /// </summary>
    public static SpinDirection? ShapeExitSpinDirection
    {
        get
        {
            SpinDirection? direction = null;

            var spinAnimations = GetExitAnimations<IShapeSpinAnimation>();

            if (spinAnimations.Any())
            {
                direction = spinAnimations[0].SpinDirection;
                if (spinAnimations.Any(spinAnimation => spinAnimation.SpinDirection != direction))
                {
                    direction = null;
                }
            }

            return direction;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeSpinAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitSpinAnimationSpinDirection = value.Value;
                }
            }
        }
    }

    /// <summary>
    /// Spin amount of the spin exit animations; writing it leaves the exit spin direction
    /// unchanged.
    /// </summary>
    public static SpinAmount? ShapeExitSpinAmount
    {
        get
        {
            SpinAmount? spinAmount = null;

            var spinAnimations = GetExitAnimations<IShapeSpinAnimation>();

            if (spinAnimations.Any())
            {
                spinAmount = spinAnimations[0].SpinAmount;
                if (spinAnimations.Any(spinAnimation => spinAnimation.SpinAmount != spinAmount))
                {
                    spinAmount = null;
                }
            }

            return spinAmount;
        }
        set
        {
            if (value != null)
            {
                using var group = UndoManager.BeginUndoGrouping(Resources.Animation);
                foreach (var shapeAnimations in GetShapeAnimationsForExitAnimationType<IShapeSpinAnimation>())
                {
                    group.Add(shapeAnimations.Exit!);
                    shapeAnimations.ExitSpinAnimationSpinAmount = value.Value;
                }
            }
        }
    }


    #endregion Exit
}
