/*
 * Applies a list of emphasis-animation requests to shapes on the main thread, inside one animation
 * batch. For each request it looks up the shape, and a missing shape or one without emphasis
 * support ends the whole call with a failure. Otherwise it records the shape in the undo group,
 * applies the animation properties and finds or creates an Emphasize trigger tied to that
 * animation. The trigger's data is then serialized onto the animation. The call reports success
 * when at least one request succeeded, using the slide of the last shape handled.
 */
using Zaldaren.Design;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Chat.ProjectModel;
using Action = Zaldaren.Design.Triggers.Action;
using CustomActionData = Zaldaren.Design.DataModel.Triggers.CustomActionData;
using ElbeLia.AI.Utils;
using Zaldaren.Design.Animations;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using System;
using ElbeLia.AI.Chat.Tools.Animations.Args;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Animations;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;


/// <summary>
/// Creates or modifies emphasis animations on shapes and the triggers that execute them. Report everything in the args for this tool and DO NOT add any assistant message.
/// </summary>
[Description("Creates or modifies emphasis animations on shapes and the triggers that execute them. Report everything in the args for this tool and DO NOT add any assistant message.")]
sealed class CreateOrUpdateEmphasisAnimationTool(
	IStorylineContext storylineContext,
	ProjectModelHelper projectModelHelper,
	PreviewHelper previewHelper,
	JoinableTaskFactory joinableTaskFactory) : AnimationToolBase<CreateOrUpdateEmphasisAnimationToolArgs>(storylineContext, projectModelHelper, previewHelper, joinableTaskFactory)
{
	/// <summary>
	/// An early failure return drops the results gathered so far, but edits already made for
	/// earlier requests stay applied.
	/// </summary>
	protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CreateOrUpdateEmphasisAnimationToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
	{
		await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

		List<AnimationToolResult> results = new(args.Animations.Length);

       	string? slideId = null;
        bool isSuccess = false;

		using (BeginAnimationBatch())
		{
			foreach (EmphasisAnimationArgs animationArgs in args.Animations)
			{
                // ConfigureAwait(true) resumes on the captured context, which keeps the rest of
                // the loop on the main thread where the earlier switch put it.
                IShape? shape = await GetShapeAsync(animationArgs.ShapeId, cancellationToken).ConfigureAwait(true);
                if (shape is null)
				    return ToolResult.FailureShapeNotFound(animationArgs.ShapeId);
                
				if (shape.SupportsEmphasisAnimation is false)
				{
					return ToolResult.Failure(
						string.Format(CultureInfo.InvariantCulture, "Shape with id '{0}' does not support {1} animations.",
							animationArgs.ShapeId, "emphasis"));
				}

				// Overwritten on each request, so with shapes on several slides the last one's key
				// is reported.
				slideId = shape.Slide.UniqueKey;
                // The shape is registered with the undo group before any of its animations or
                // triggers change.
                undoGroup.Add(shape);
				AnimationToolResult result = CreateOrUpdateAnimation(shape, animationArgs);

                if (result.IsSuccess)
                    isSuccess = true;

				results.Add(result);
			}
		}

        // If one request succeeds and another does not, the call still returns success with both
        // results. Only when none succeed are the results returned as a failure. The slide id is
        // always set by the time isSuccess is true.
        return isSuccess
            ? Success(slideId!, results)
            : ToolResult.FailureWithResponse(results);
    }

	private AnimationToolResult CreateOrUpdateAnimation(IShape shape, EmphasisAnimationArgs args)
	{
		bool hasMatchingAnimationAlready = false;

		if (args.EmphasisAnimation is not null)
		{
			// True when an existing emphasis animation already has the requested type; this must
			// be read before the properties are applied.
			hasMatchingAnimationAlready = shape.Animations.EmphasisAnimations.Any(a => a.EmphasisType == args.EmphasisAnimation.EmphasisType);
			ProjectModelHelper.SetEmphasisAnimationProperties(shape, [args.EmphasisAnimation]);
		}

		// This lookup runs after the properties are applied, so it sees the animation as it stands
		// after the update.
		IShapeEmphasisAnimation? emphasisAnimation = shape.Animations.EmphasisAnimations
			.FirstOrDefault(a => a.EmphasisType == args.EmphasisAnimation?.EmphasisType);

		if (args.Trigger is not null)
		{
            // This returns null when no existing trigger fits, and a new one is then built below.
            ITriggerBase? trigger = FindTrigger(shape, args, hasMatchingAnimationAlready);

			if (trigger is null)
			{
                // A new trigger is bound to the shape itself and set to Emphasize, and its data
                // points at this shape and animation. When no matching animation was found, it
                // records Guid.Empty.
                trigger = ProjectModelHelper.CreateTrigger(null);
                trigger.ITrigger = (ITrigger)shape;
                trigger.Data.Action = Action.Emphasize;
                trigger.Data.EmphasisAnimationData ??= new Zaldaren.Design.Triggers.EmphasisAnimationData
                {
                    ShapeGuid = shape.Guid,
                    EmphasisAnimationGuid = emphasisAnimation?.Guid ?? Guid.Empty
                };
			}

			// The requested trigger settings are applied to both found and newly created triggers.
			ProjectModelHelper.SetTriggerProperties(args.Trigger, trigger);

			if (emphasisAnimation is not null)
			{
				// This runs after the settings are applied, so the JSON stored on the animation
				// reflects them.
				SetEmphasisTriggerData(emphasisAnimation, trigger);
			}

			// Only an unowned trigger, in practice a newly created one, is added to the shape, so
			// an existing trigger is not added twice.
			if (trigger is not null && trigger.Owner is null)
				shape.Triggers.Add(trigger);
		}
		else if (emphasisAnimation is not null)
		{
            // With no trigger in the request, the Emphasize trigger already tied to this
            // animation's guid gets its stored JSON refreshed so the animation's copy matches it.
            ITriggerBase? trigger = shape.Triggers.FirstOrDefault(
                t => t.Data.Action is Action.Emphasize &&
                t.Data.EmphasisAnimationData?.EmphasisAnimationGuid == emphasisAnimation.Guid);

				if (trigger is not null)
				SetEmphasisTriggerData(emphasisAnimation, trigger);
		}

		return new AnimationToolResult(
			isSuccess: true,
			args.ShapeId,
			args.ActionTitle,
			args.ActionDescription,
			ResponseType,
			errorMessage: null);
	}

	/// <summary>
	/// The trigger name is cleared while the trigger data is serialized onto the animation, so the
	/// stored JSON never carries a name; the live trigger keeps its name.
	/// </summary>
	private void SetEmphasisTriggerData(IShapeEmphasisAnimation emphasisAnimation, ITriggerBase trigger)
	{
		// Missing custom action data is created first, so the serialized JSON always includes that
		// object.
		trigger.Data.CustomActionData ??= new CustomActionData();
		var triggerName = trigger.Data.TriggerName;
		trigger.Data.TriggerName = string.Empty;

		emphasisAnimation.AnimationGenerationData.EmphasisTriggerDataJson =
			JsonConvert.SerializeObject(trigger.Data);
		trigger.Data.TriggerName = triggerName;
	}

    /// <summary>
    /// Resolves the trigger to update in a fixed order. It first tries a trigger with the requested
    /// id anywhere under the slide's root slide. If the shape already had an animation of the
    /// requested type before this call, it then tries the Emphasize trigger pointing at that
    /// animation's guid. Any other case returns null.
    /// </summary>
    private ITriggerBase? FindTrigger(
        IShape shape,
        EmphasisAnimationArgs args,
        bool hasMatchingAnimationAlready)
    {
		if (args.Trigger is null)
			return null;

		if (args.Trigger?.Id is not null)
        {
            ITriggerBase? existing = ProjectModelHelper.GetTriggerFromId(
                args.Trigger.Id,
                shape.Slide.RootSlide);

            if (existing is not null)
                return existing;
        }

		// The guid search runs only for a pre-existing animation. An animation created by this
		// call cannot yet have a trigger aimed at it.
		if (hasMatchingAnimationAlready)
		{
			IShapeEmphasisAnimation? emphasisAnimation = shape.Animations.EmphasisAnimations
				.FirstOrDefault(a => a.EmphasisType == args.EmphasisAnimation?.EmphasisType);

			if (emphasisAnimation is not null)
			{
				return shape.Triggers.FirstOrDefault(
					t => t.Data.Action is Action.Emphasize &&
					t.Data.EmphasisAnimationData?.EmphasisAnimationGuid == emphasisAnimation.Guid);
			}

			return null;
		}

		return null;
    }
}
