/*
 * Applies a list of entrance-animation requests to shapes on the main thread inside one animation
 * batch, with the same lookup, support check, undo registration and any-success reporting as the
 * emphasis tool. Each request can delete the entrance animation, or replace it with a new one of
 * the requested type and apply its settings. It can also set per-line text start times, and set
 * the start time on the shape or on every leaf of a group. An unsupported animation type fails
 * only that shape's result. The slide timeline is invalidated after every request.
 */
using Zaldaren.Design;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Shapes;
using ElbeLia.AI.Utils;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Text;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using ElbeLia.AI.Chat.Tools.Animations.Args;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Animations;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

/// <summary>
/// Creates or modifies entrance animations on shapes, and can also adjust shape start times. Report everything in the args for this tool and DO NOT add any assistant message.
/// </summary>
[Description("Creates or modifies entrance animations on shapes, and can also adjust shape start times. Report everything in the args for this tool and DO NOT add any assistant message.")]
sealed class CreateOrUpdateEntranceAnimationTool(
    IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    PreviewHelper previewHelper,
    JoinableTaskFactory joinableTaskFactory) : AnimationToolBase<CreateOrUpdateEntranceAnimationToolArgs>(storylineContext, projectModelHelper, previewHelper, joinableTaskFactory)
{
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CreateOrUpdateEntranceAnimationToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        List<AnimationToolResult> results = new(args.Animations.Length);

       	string? slideId = null;
        bool isSuccess = false;

		using (BeginAnimationBatch())
		{
			foreach (EntranceAnimationArgs animationArgs in args.Animations)
			{
                IShape? shape = await GetShapeAsync(animationArgs.ShapeId, cancellationToken).ConfigureAwait(true);
                if (shape is null)
				    return ToolResult.FailureShapeNotFound(animationArgs.ShapeId);
                
				if (shape.SupportsEntranceAnimation is false)
				{
					return ToolResult.Failure(string.Format(
						System.Globalization.CultureInfo.InvariantCulture,
						"Shape with id '{0}' does not support {1} animations.",
						animationArgs.ShapeId, "entrance"));
				}

				slideId = shape.Slide.UniqueKey;
                undoGroup.Add(shape);
				AnimationToolResult result = CreateOrUpdateAnimation(shape, animationArgs);

                if (result.IsSuccess)
                    isSuccess = true;

				results.Add(result);
			}
		}

        // Here a result can be false, after a wrong count of line start times or an unsupported
        // type. A mix of good and bad requests still yields overall success.
        return isSuccess
            ? Success(slideId!, results)
            : ToolResult.FailureWithResponse(results);
    }

    private AnimationToolResult CreateOrUpdateAnimation(IShape shape, EntranceAnimationArgs args)
	{
        try
        {
            bool paragraphsFailed = false;
            string? failureMessage = null;

			// Deletion takes precedence over any requested animation and is done by assigning an
			// animation of type None.
			if (args.Delete)
				shape.Animations.Entrance = AnimationCreator.CreateAnimation(ShapeAnimation.None);
            else
                SetProperty(args.Animation, v =>
                {
					// A fresh animation replaces the old one rather than editing it. Earlier
					// settings survive only if they are re-applied further down.
					shape.Animations.Entrance = AnimationCreator.CreateAnimation(v.Type);
					// By-paragraph is applied only when given and the type is not None: true
					// animates by first level, false by none.
					if (args.Animation.ByParagraph.HasValue && v.Type != ShapeAnimation.None)
						shape.Animations.EntranceLevel = args.Animation.ByParagraph.GetValueOrDefault() ? Zaldaren.Enums.AnimateByLevel.AnimateTextByFirstLevel : Zaldaren.Enums.AnimateByLevel.AnimateLevelNone;

					// This runs after the level is set, so non-empty line start times force
					// first-level animation even when by-paragraph was false.
					paragraphsFailed = !SetParagraphStartTimes(shape, args.LinesOfTextStartTimesMilliseconds, out failureMessage);

					ProjectModelHelper.SetEntranceOrExitAnimationProperties(shape.Animations.Entrance, v);
                });

			// For a group, the start time goes to each descendant, with a check that is false for
			// shapes that have children, so only leaf shapes are meant to take it.
			if (shape is IGroup group)
			{
				foreach (IShape s in group.GetAllChildren())
				{
					SetProperty(args.StartTimeMilliseconds, v =>
					{
						s.AlwaysShow = false;
						s.StartTime = (int)GetNullableValue(v);
					},
					canSet: () => !s.HasChildren);
				}

			}
			else
			{
				SetProperty(args.StartTimeMilliseconds, v =>
				{
					shape.AlwaysShow = false;
					shape.StartTime = (int)GetNullableValue(v);
				},
				canSet: () => !shape.HasChildren);
			}

			// The generation data is built from the entrance animation as it stands after all the
			// changes above, but only when an animation was requested.
			if (args.Animation is not null && shape.Animations.Entrance is not null)
			{
				shape.Animations.Entrance.AnimationGenerationData = new AiAnimationGenerationData(
					shape.Animations.Entrance);
			}

            return new AnimationToolResult(
					isSuccess: !paragraphsFailed,
                    args.ShapeId,
                    args.ActionTitle,
                    args.ActionDescription,
					ResponseType,
					failureMessage);

		}
		catch (NotImplementedException)
        {
            // An unsupported animation type surfaces as NotImplementedException. It becomes a
            // failed result naming the type, so the loop carries on with the next request.
            return new AnimationToolResult(
                isSuccess: false,
                args.ShapeId,
                args.ActionTitle,
                args.ActionDescription,
                ResponseType,
                errorMessage: string.Format(System.Globalization.CultureInfo.InvariantCulture, "The animation type '{0}' is not supported for entrance animations on shape with id '{1}'.", args.Animation?.Type, args.ShapeId));
		}
		finally
        {
			// Runs on every path, including failures, so the timeline and its children redraw
			// after any partial change.
			StorylineContext.SlideView.Timeline.Invalidate(invalidateChildren: true);
        }
    }

    /// <summary>
    /// Returns true with nothing done when no times are given or the shape is not a text box.
    /// Non-empty times ensure an entrance animation exists, using Fade when there is none, and
    /// switch to first-level animation. Paragraphs are built if there are none yet. The count of
    /// times must equal the count of paragraphs, or the method returns false with a message.
    /// </summary>
    private static bool SetParagraphStartTimes(IShape shape, float[]? paragraphStartTimes, out string? failureMessage)
    {
        failureMessage = null;
        if (paragraphStartTimes is null ||
            shape is not ITextBoxBase textBox)
        {
            return true;
        }

        // An empty array changes no animation, but it still passes the count check only if the
        // text box has zero paragraphs after building.
        if (paragraphStartTimes.Length != 0)
		{
			if (shape.Animations.Entrance is null)
            {
                shape.Animations.Entrance = AnimationCreator.CreateAnimation(ShapeAnimation.Fade);
            }

			shape.Animations.EntranceLevel = Zaldaren.Enums.AnimateByLevel.AnimateTextByFirstLevel;
		}

		System.Collections.Generic.IReadOnlyList<IParagraphShape> paragraphs = textBox.Paragraphs.AsReadOnly();
		if (paragraphs.Count == 0)
		{
			textBox.BuildParagraphs();
            paragraphs = textBox.Paragraphs.AsReadOnly();
        }

        int paraCount = paragraphs.Count;
        // For example, three lines with two times fails here and tells the caller to use
        // GetShapeTextTool for the line count.
        if (paraCount != paragraphStartTimes.Length)
        {
            failureMessage = $"Wrong number of lines of text start times. There are {paraCount} lines of text. Use {nameof(GetShapeTextTool)} for lines of text info.";
            return false;
        }

        // With three lines and times [0, 500, 1000], the bottom line gets 0, the middle 500 and
        // the top 1000. Lines whose context is not a ParagraphTimeLayerContext keep their timing.
        for (int i = 0; i < paraCount; i++)
        {
            // Para indices are top down, but start animations are bottom up
            if (paragraphs[paraCount - 1 - i].TimeLayerContext is ParagraphTimeLayerContext context)
            {
                context.AlwaysShow = false;
                context.StartTime = (int)paragraphStartTimes[i];
            }
        }

        return true;
    }
}
