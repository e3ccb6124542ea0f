/*
 * Applies exit animations and end times to the shapes named in a tool call, then reports one
 * result per shape. ExecuteAsync runs on the main thread inside one animation batch. It looks up
 * each shape and records it in the undo group, then passes it to CreateOrUpdateAnimation. That
 * method replaces or removes the exit animation, sets per-paragraph end times through
 * SetParagraphEndTimes and adjusts the shape's end time. The call succeeds if at least one shape
 * succeeds.
 */
using Design = Zaldaren.Design;
using Enums = Zaldaren.Enums;
using System.Collections.Generic;
using System;
using Undo = Zaldaren.Undo;
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Animations.Args;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Microsoft.Extensions.AI;
using Microsoft.VisualStudio.Threading;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Animations;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

/// <summary>
/// Tool for applying exit animations to shapes on the active slide.
/// </summary>
/// <param name="storylineContext">The storyline context.</param>
/// <param name="joinableTaskFactory">The joinable task factory.</param>
[Description("Creates or modifies exit animations on shapes, and can also adjust shape end times. Report everything in the args for this tool and DO NOT add any assistant message.")]
internal sealed class CreateOrUpdateExitAnimationTool(
    Zaldaren.Design.UI.IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    PreviewHelper previewHelper,
    JoinableTaskFactory joinableTaskFactory)
    : AnimationToolBase<CreateOrUpdateExitAnimationToolArgs>(storylineContext, projectModelHelper, previewHelper, joinableTaskFactory)
{
    /// <inheritdoc/>
    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        CreateOrUpdateExitAnimationToolArgs args,
        Undo.IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // Shape lookup and every later shape and timeline edit run on the main thread;
        // ConfigureAwait(true) below keeps the loop there.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        var results = new List<AnimationToolResult>(args.Animations.Length);
        // Holds the slide of the last shape processed, which is what Success reports.
        string? slideKey = null;
        bool isSuccess = false;

        // Disposing the batch ends it on every path, including the early failure returns inside
        // the loop.
        using (BeginAnimationBatch())
        {
            foreach (var animationArg in args.Animations)
            {
                var shape = await GetShapeAsync(animationArg.ShapeId, cancellationToken).ConfigureAwait(true);

                if (shape == null)
                {
                    // A missing shape ends the whole call at once, without the results gathered so
                    // far.
                    return ToolResult.FailureShapeNotFound(animationArg.ShapeId);
                }

                if (!shape.SupportsExitAnimation)
                {
                    return ToolResult.Failure(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Shape with id '{0}' does not support {1} animations.",
                            animationArg.ShapeId,
                            "exit"));
                }

                slideKey = shape.Slide.UniqueKey;

                // The shape is added to the undo group before it is edited.
                undoGroup.Add(shape);

                var result = CreateOrUpdateAnimation(shape, animationArg);

                if (result.IsSuccess)
                {
                    isSuccess = true;
                }

                results.Add(result);
            }
        }

        // For example, one failed and one successful entry still give Success with both results;
        // only when every entry fails is FailureWithResponse returned.
        return isSuccess ? Success(slideKey, results) : ToolResult.FailureWithResponse(results);
    }

    private AnimationToolResult CreateOrUpdateAnimation(
        IShape shape,
        ExitAnimationArgs args)
    {
        try
        {
            if (args.Delete)
            {
                // Deleting stores a None animation rather than null, skips the Animation args
                // entirely, and still lets the end-time adjustment below run.
                shape.Animations.Exit = AnimationCreator.CreateAnimation(ShapeAnimation.None);
            }
            else
            {
                SetProperty(
                    args.Animation,
                    (v) =>
                    {
                        shape.Animations.Exit = AnimationCreator.CreateAnimation(v.Type);

                        // ByParagraph is applied only when it is given and the type is not None:
                        // true animates by second level, false by no level.
                        if (args.Animation.ByParagraph.HasValue && v.Type != ShapeAnimation.None)
                        {
                            shape.Animations.ExitLevel = args.Animation.ByParagraph.GetValueOrDefault()
                                ? Enums.AnimateByLevel.AnimateTextBySecondLevel
                                : Enums.AnimateByLevel.AnimateLevelNone;
                        }

                        // Paragraph end times are set only inside this callback, so they follow
                        // the animation args rather than a delete.
                        SetParagraphEndTimes(shape, args.LinesOfTextEndTimesMilliseconds);

                        ProjectModelHelper.SetEntranceOrExitAnimationProperties(
                            shape.Animations.Exit,
                            v);
                    });
            }

            // For a group, the end time goes to the children returned with includeChildGroups
            // false, not to the group itself.
            if (shape is IGroup group)
            {
                foreach (var item in group.GetAllChildren(includeChildGroups: false))
                {
                    AdjustEndTime(item);
                }
            }
            else
            {
                AdjustEndTime(shape);
            }

            // Generation data is built from the final exit animation, and only when animation args
            // were supplied.
            if (args.Animation != null && shape.Animations.Exit != null)
            {
                shape.Animations.Exit.AnimationGenerationData =
                    new global::Zaldaren.Design.Ai.AiAnimationGenerationData(shape.Animations.Exit);
            }

            return new AnimationToolResult(
                isSuccess: true,
                shapeId: args.ShapeId, 
                title: args.ActionTitle, 
                description: args.ActionDescription, 
                responseType: ResponseType);
        }
        catch (NotImplementedException)
        {
            return new AnimationToolResult(
                isSuccess: false,
                shapeId: args.ShapeId, 
                title: args.ActionTitle, 
                description: args.ActionDescription, 
                responseType: ResponseType, 
                errorMessage: $"The animation type '{args.Animation?.Type}' is not supported for exit animations on shape with id '{args.ShapeId}'.");
        }
        finally
        {
            // The timeline is invalidated after success, after a handled failure and before any
            // other exception propagates.
            StorylineContext.SlideView.Timeline.Invalidate(true);
        }

        void AdjustEndTime(IShape s)
        {
            SetProperty(
                args.EndTimeMilliseconds,
                (v) =>
                {
                    // The requested end minus the start gives the duration, raised to at least
                    // MinDuration: end 5000 and start 2000 give 3000, but end 2200 with
                    // MinDuration 500 gives 500.
                    s.Duration = (int)Math.Max(s.TimeLayerContext.MinDuration, GetNullableValue(v) - s.StartTime);
                    s.ShowUntilEnd = false;
                    s.AlwaysShow = false;
                },
                () => !s.HasChildren);
        }
    }

    private static void SetParagraphEndTimes(
        IShape shape, 
        float[]? paragraphEndTimes)
    {
        if (paragraphEndTimes == null || shape is not ITextBoxBase textBox)
        {
            return;
        }

        if (paragraphEndTimes.Length > 0)
        {
            // Any non-empty array switches the entrance level to second level, even when the count
            // check below then skips the times.
            shape.Animations.EntranceLevel = Enums.AnimateByLevel.AnimateTextBySecondLevel;
        }

        var paragraphs = textBox.Paragraphs.AsReadOnly();
        if (paragraphs.Count == 0)
        {
            // Paragraphs are built on demand so the count can be compared with the supplied times.
            textBox.BuildParagraphs();
            paragraphs = textBox.Paragraphs.AsReadOnly();
        }

        int nrOfParagraphs = paragraphs.Count;
        // A count mismatch leaves every paragraph duration untouched.
        if (nrOfParagraphs != paragraphEndTimes.Length)
        {
            return;
        }

        for (int i = 0; i < nrOfParagraphs; i++)
        {
            // The array runs in reverse paragraph order: with three paragraphs, times[0] goes to
            // the last paragraph and times[2] to the first.
            if (paragraphs[nrOfParagraphs - 1 - i].TimeLayerContext is ParagraphTimeLayerContext context)
            {
                context.ShowUntilEnd = false;
                context.AlwaysShow = false;
                // Here the clamp comes before the start is subtracted: end 4000 and start 1000
                // give 3000.
                context.Duration = (int)Math.Max(shape.TimeLayerContext.MinDuration, paragraphEndTimes[i])
                    - context.StartTime;
            }
        }
    }
}
