/*
 * Turns a move trigger's shape and motion path ids from the model into the guids stored on the
 * trigger. Apply first finds the shape to move, then resolves the path among that shape's own
 * motion paths. It writes both guids together only when both are found, so a failed lookup leaves
 * the trigger unchanged. TryResolveMotionPathGuid can also be called on its own and accepts a
 * guid, a unique key or a name.
 */
using Zaldaren;
using Action = Zaldaren.Design.Triggers.Action;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class MoveTriggerHelper
{
    /// <summary>
    /// An empty guid means no path and is reported as null rather than as the key of an empty guid.
    /// </summary>
    internal static string GetMotionPathId(Guid motionPathGuid)
    {
        if (motionPathGuid == Guid.Empty)
            return null;

        return motionPathGuid.GetUniqueKey();
    }

    /// <summary>
    /// Resolves a motion path id: full guid, unique key, or display name.
    /// </summary>
    internal static bool TryResolveMotionPathGuid(IShape shape, string motionPathId, out Guid motionPathGuid)
    {
        motionPathGuid = Guid.Empty;
        if (shape == null || string.IsNullOrWhiteSpace(motionPathId))
            return false;

        motionPathId = motionPathId.Trim();
        var motionPaths = shape.Animations?.MotionPaths;
        if (motionPaths == null || motionPaths.Count == 0)
            return false;

        // Text that parses as a guid but matches no path of this shape is still tried below as a
        // key and then as a name.
        if (Guid.TryParse(motionPathId, out var parsedGuid))
        {
            var guidMatch = motionPaths.FirstOrDefault(path => path.Guid == parsedGuid);
            if (guidMatch != null)
            {
                motionPathGuid = guidMatch.Guid;
                return true;
            }
        }

        foreach (var path in motionPaths)
        {
            // Both the key derived from the path guid and the path's own UniqueKey are accepted,
            // each compared ignoring case; the first path that matches wins.
            if (string.Equals(path.Guid.GetUniqueKey(), motionPathId, StringComparison.OrdinalIgnoreCase)
                || string.Equals(path.UniqueKey, motionPathId, StringComparison.OrdinalIgnoreCase))
            {
                motionPathGuid = path.Guid;
                return true;
            }
        }

        return TryResolveMotionPathGuidByName(motionPaths, motionPathId, out motionPathGuid);
    }

    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel, ISlideBase slideBase, ProjectModelHelper projectModelHelper, string inheritedTargetIdWhenOmitted = null)
    {
        if (trigger.Data.Action != Action.Move)
            return;

        if (string.IsNullOrEmpty(triggerModel.MotionPathId))
            return;

        var targetShape = ResolveMoveTargetShape(trigger, triggerModel, slideBase, projectModelHelper, inheritedTargetIdWhenOmitted);
        if (targetShape == null)
            return;

        if (TryResolveMotionPathGuid(targetShape, triggerModel.MotionPathId, out var motionPathGuid))
        {
            trigger.Data.MoveShapeGuid = targetShape.Guid;
            trigger.Data.MotionPathGuid = motionPathGuid;
        }
    }

    /// <summary>
    /// Move uses <c>targetId</c> for the shape to move; <c>sourceId</c> is the trigger host slide.
    /// When <c>targetId</c> is omitted, uses <paramref name="inheritedTargetIdWhenOmitted"/>.
    /// Falls back to <see cref="ITriggerData.MoveShapeGuid"/> when neither is set.
    /// </summary>
    private static IShape ResolveMoveTargetShape(
        ITriggerBase trigger,
        TriggerModel triggerModel,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        string inheritedTargetIdWhenOmitted)
    {
        // An explicit source id means the caller's slide is used; otherwise the slide hosting the
        // trigger is used, falling back to the caller's slide when none is found.
        var sourceSlide = !string.IsNullOrEmpty(triggerModel.SourceId)
            ? slideBase
            : SlideContextHelper.GetTriggerHostSlide(trigger) ?? slideBase;

        var targetId = !string.IsNullOrEmpty(triggerModel.TargetId)
            ? triggerModel.TargetId
            : inheritedTargetIdWhenOmitted;

        if (!string.IsNullOrEmpty(targetId)
            && projectModelHelper.TryGetShapeOnSlide(sourceSlide, targetId, out var resolvedShape, out _))
        {
            return resolvedShape;
        }

        // With no usable target id, the shape already stored on the trigger is kept: it is looked
        // up by id across the project first, then among the source slide's shapes.
        if (trigger.Data.MoveShapeGuid != Guid.Empty)
        {
            var shape = projectModelHelper.GetShapeFromId(trigger.Data.MoveShapeGuid.GetUniqueKey());
            return shape ?? sourceSlide?.Shapes?.FirstOrDefault(shape => shape.Guid == trigger.Data.MoveShapeGuid);
        }

        return null;
    }

    private static bool TryResolveMotionPathGuidByName(
        IList<IMotionPath> motionPaths,
        string motionPathName,
        out Guid motionPathGuid)
    {
        motionPathGuid = Guid.Empty;
        var matches = motionPaths
            .Where(path => string.Equals(path.Name, motionPathName, StringComparison.OrdinalIgnoreCase))
            .ToArray();

        // A name shared by two or more paths is ambiguous and fails, as does a name that matches
        // none; for example, two paths both named "Path 1" give no result.
        if (matches.Length != 1)
            return false;

        motionPathGuid = matches[0].Guid;
        return true;
    }
}
