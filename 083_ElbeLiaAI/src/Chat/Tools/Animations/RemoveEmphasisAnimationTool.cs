/*
 * Removes emphasis animations from shapes for a chat tool call and reports one result item per
 * requested shape. On the main thread, inside an animation batch, each argument's shape is looked
 * up and checked for emphasis support, and the matching emphasis animation is removed after the
 * shape joins the undo group. An unknown or unsupported shape ends the whole call at once with a
 * failure. A missing animation only adds a failed item, and the loop moves on to the next
 * argument.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Animations.Args;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Microsoft.VisualStudio.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Animations;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Remove an emphasis animation from a shape, along with all its triggers.  IMPORTANT: Before you use this tool, ask the user if they are sure they want to remove the animation!")]
internal sealed class RemoveEmphasisAnimationTool : AnimationToolBase<RemoveEmphasisAnimationToolArgs>
{
    public RemoveEmphasisAnimationTool(IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper,
        PreviewHelper previewHelper,
        JoinableTaskFactory joinableTaskFactory) : base(storylineContext, projectModelHelper, previewHelper, joinableTaskFactory)
    {
    }

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, RemoveEmphasisAnimationToolArgs args, Zaldaren.Undo.IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Shape lookup and model edits run on the main thread; the later awaits use
        // ConfigureAwait(true) so execution stays there.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        List<AnimationToolResult> results = new(args.Animations.Length);
        string? slideId = null;
        bool isSuccess = false;

        using (BeginAnimationBatch())
        {
            foreach (var animationArg in args.Animations)
            {
                var shape = await GetShapeAsync(animationArg.ShapeId, cancellationToken).ConfigureAwait(true);
                if (shape is null)
                {
                    return ToolResult.FailureShapeNotFound(animationArg.ShapeId);
                }

                if (!shape.SupportsEmphasisAnimation)
                {
                    return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Shape with id '{0}' does not support {1} animations.", animationArg.ShapeId, "emphasis"));
                }

                // Overwritten on each pass, so the result carries the slide of the last shape
                // reached, or null if that shape has no slide.
                slideId = shape.Slide?.UniqueKey; // Capture slide ID
                // Only the first animation of the requested type is removed per argument, even if
                // the shape has several of that type.
                var animation = shape.Animations.EmphasisAnimations.FirstOrDefault(a => a.EmphasisType == animationArg.EmphasisType);

                if (animation is null)
                {
                    results.Add(new AnimationToolResult(false, animationArg.ShapeId, animationArg.ActionTitle, animationArg.ActionDescription, ResponseType, $"Emphasis animation {animationArg.EmphasisType} not found on shape with id '{shape.UniqueKey}'"));
                    continue;
                }

                // The shape is registered with the undo group before the removal changes it.
                undoGroup.Add(shape);
                ProjectModelHelper.RemoveEmphasisAnimation(shape, animation);
                results.Add(new AnimationToolResult(true, animationArg.ShapeId, animationArg.ActionTitle, animationArg.ActionDescription, ResponseType));
                isSuccess = true;
            }
        }

        // With two arguments where the first animation is missing and the second is removed, this
        // returns Success with both items; if nothing was removed, it returns FailureWithResponse.
        return isSuccess ? Success(slideId, results) : ToolResult.FailureWithResponse(results);
    }
}
