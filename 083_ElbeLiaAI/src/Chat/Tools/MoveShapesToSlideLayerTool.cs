/*
 * Moves a set of shapes onto one layer of a slide, where the layer is either the root slide itself
 * or one of its sub-slides. Execute validates the arguments, resolves the target layer and its
 * root slide through TryResolveTargetSlideBase, and adds that root slide to the undo group. It
 * then reduces each requested id to its top-level shape and moves that shape from its current
 * shape collection into the target's. Ids that cannot be handled are collected as diagnostics and
 * returned with the result instead of failing the call, and the slide view's timeline is
 * invalidated afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using IUndoGroup = Zaldaren.Undo.IUndoGroup;

namespace ElbeLia.AI.Chat.Tools;

[Description("Moves multiple shapes to another slide layer on the same root slide. Use the root slide id as targetLayerId for the base layer, or a slide layer id from GetSlideContext.")]
internal sealed class MoveShapesToSlideLayerTool : SyncToolBase<MoveShapesToSlideLayerArgs>, ISupportUndo
{
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IStorylineContext storylineContext;

    public string UndoActionName => Zaldaren.Design.Properties.Resources.MoveObjectTransactionName;

    public override ResponseType ResponseType => ResponseType.Update;

    public MoveShapesToSlideLayerTool(ProjectModelHelper projectModelHelper, IStorylineContext storylineContext)
    {
        this.projectModelHelper = projectModelHelper;
        this.storylineContext = storylineContext;
    }

    protected override IToolResult Execute(string toolCallId, MoveShapesToSlideLayerArgs args, IUndoGroup undoGroup)
    {
        if (args.ShapeIds == null || args.ShapeIds.Length == 0)
        {
            return ToolResult.Failure("At least one shape id is required.");
        }

        if (string.IsNullOrWhiteSpace(args.TargetLayerId))
        {
            return ToolResult.Failure("targetLayerId is required.");
        }

        if (!TryResolveTargetSlideBase(args.TargetLayerId, out var targetSlideBase, out var rootSlide, out var slideError))
        {
            return ToolResult.Failure(slideError);
        }

        // The root slide is added to the undo group before any collection is changed, and every
        // shape moved below is checked to belong to this same root slide.
        undoGroup.Add(rootSlide);

        // Blank ids are dropped without a diagnostic, and ids differing only in case collapse to
        // one, so "A1" and "a1" are processed once.
        var uniqueIds = args.ShapeIds
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        // Keyed by the top-level shape's key, so two ids inside the same group resolve to one
        // entry and that group is moved only once.
        var rootShapes = new Dictionary<string, IShape>(StringComparer.OrdinalIgnoreCase);
        var diagnostics = new List<string>();

        foreach (var shapeId in uniqueIds)
        {
            var shape = projectModelHelper.GetShapeFromId(shapeId);
            if (shape == null)
            {
                diagnostics.Add($"{shapeId} (not found)");
                continue;
            }

            if (shape.Slide is IShapeState)
            {
                diagnostics.Add($"{shapeId} (shape on a state cannot be moved independently)");
                continue;
            }

            var rootShape = GetRootShape(shape);
            rootShapes[rootShape.UniqueKey] = rootShape;
        }

        // The call fails only when no id resolved to a shape; the diagnostics explain each skipped
        // id.
        if (rootShapes.Count == 0)
        {
            return ToolResults.ToolResult.FailureWithResponse(new
            {
                error = "No shapes could be moved.",
                diagnostics
            });
        }

        var moved = new List<string>();

        // Sorting by display name fixes the order of the moves and of the names reported in
        // movedDisplayNames.
        foreach (var rootShape in rootShapes.Values.OrderBy(s => s.DisplayName, StringComparer.OrdinalIgnoreCase))
        {
            var sourceBase = rootShape.Slide;
            if (sourceBase == null)
            {
                diagnostics.Add($"{rootShape.UniqueKey} (could not resolve slide)");
                continue;
            }

            // A shape already on the target layer is skipped without a diagnostic and is not
            // counted as moved.
            if (string.Equals(sourceBase.UniqueKey, targetSlideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            if (!string.Equals(sourceBase.RootSlide.UniqueKey, rootSlide.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                diagnostics.Add($"{rootShape.UniqueKey} (belongs to a different slide)");
                continue;
            }

            if (sourceBase.Shapes is not ShapeCollection sourceShapes)
            {
                diagnostics.Add($"{rootShape.UniqueKey} (could not resolve shape collection)");
                continue;
            }

            // This is checked per shape, so it only fails once some shape passes the skip checks;
            // if every shape was skipped, the call still succeeds.
            if (targetSlideBase.Shapes is not ShapeCollection targetShapes)
            {
                return ToolResult.Failure("Could not resolve the target layer shape collection.");
            }

            // Removal from the source collection comes first, so the shape is never held by both
            // collections at once.
            sourceShapes.Remove(rootShape);
            targetShapes.Add(rootShape);
            moved.Add($"{rootShape.DisplayName}");
        }

        // Runs even when nothing moved.
        InvalidateTimeline();

        return ToolResult.Success(new
        {
            message = moved.Count > 0
                ? $"Moved {moved.Count} shape(s) to '{targetSlideBase.DisplayName}'."
                : "No shapes were moved (already on target layer or skipped).",
            targetLayerId = targetSlideBase.UniqueKey,
            targetLayerName = targetSlideBase.DisplayName,
            movedDisplayNames = moved,
            diagnostics
        });

        // Follows Parent links to the top; for a shape inside a group that is itself inside a
        // group, the outer group is returned.
        static IShape GetRootShape(IShape shape)
        {
            var current = shape;
            while (current.Parent != null)
            {
                current = current.Parent;
            }

            return current;
        }
    }

    private bool TryResolveTargetSlideBase(
        string targetLayerId,
        out ISlideBase targetSlideBase,
        out ISlide rootSlide,
        out string error)
    {
        targetSlideBase = null;
        rootSlide = null;
        error = null;

        var slideBase = projectModelHelper.GetSlideBaseFromId(targetLayerId);
        if (slideBase == null)
        {
            error = $"targetLayerId '{targetLayerId}' was not found.";
            return false;
        }

        // A target that is itself a slide is its own root; a layer uses its RootSlide.
        rootSlide = slideBase as ISlide ?? slideBase.RootSlide;
        if (rootSlide == null)
        {
            error = "Could not resolve the root slide for the target layer.";
            return false;
        }

        // The id names the root slide itself, which stands for the base layer.
        if (slideBase is ISlide root
            && targetLayerId.Equals(root.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            targetSlideBase = root;
            return true;
        }

        // Any other target must be found among the root slide's SubSlides; otherwise it is
        // rejected as not found.
        var subSlide = rootSlide.SubSlides
            .FirstOrDefault(s => s.UniqueKey.Equals(targetLayerId, StringComparison.OrdinalIgnoreCase));

        if (subSlide == null)
        {
            error = $"Slide layer '{targetLayerId}' was not found on slide '{rootSlide.DisplayName}'.";
            return false;
        }

        targetSlideBase = subSlide;
        return true;
    }

    private void InvalidateTimeline()
    {
        // Each link is null-conditional, so with no slide view or timeline this does nothing.
        storylineContext?.SlideView?.Timeline?.Invalidate(true);
    }
}
