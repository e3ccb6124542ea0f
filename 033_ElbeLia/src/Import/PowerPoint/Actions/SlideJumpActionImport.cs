/*
 * Builds jump-to-slide triggers for imported shape actions and text hyperlinks. A factory records
 * either a relative target parsed from the jump text or an absolute source slide index. When
 * triggers are created, ActionData turns that target into an action subtype. For fixed targets, it
 * also supplies the GUID of the slide produced from that source slide.
 */
using Zaldaren.Design.Triggers;
using DocumentFormat.OpenXml.Drawing;
using ElbeLia.Import.PowerPoint.Slides;
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Actions;

internal class SlideJumpActionImport : ActionImport
{
	/// <summary>
	/// Returns null for lastslideviewed, endshow and any unknown text, so the caller gets no
	/// action. Only unknown text also raises an assertion.
	/// </summary>
	public static SlideJumpActionImport? FromTargetText(ActionEventType eventType, string jumpTargetText, ActionContext actionContext)
	{
		RelativeSlide? relativeSlide;
		switch (jumpTargetText)
		{
			case "firstslide":
				relativeSlide = Actions.RelativeSlide.First;
				break;

			case "lastslide":
				relativeSlide = Actions.RelativeSlide.Last;
				break;

			case "previousslide":
				relativeSlide = Actions.RelativeSlide.Previous;
				break;

			case "nextslide":
				relativeSlide = Actions.RelativeSlide.Next;
				break;

			case "lastslideviewed":
				/* https://learn.microsoft.com/en-us/openspecs/office_standards/ms-oe376/043f01ea-0e91-4bae-b12f-b949910e2e0d
					BM: The ppaction://hlinkshowjump?jump=lastslideviewed 10 relation identifier is displayed based on the last 
					slide the current user viewed during the presentation, i.e., if the current user clicks Back, and the result 
					is a slide that is different than the current slide, etc. This relation identifier doesn't have any relation 
					to hyperlinks and it differs from the Previous Slide (10 section) in that it is based on slide history.
					
					Can't find a direct equivalent to this in Storyline, so skip
				 */
				return null;

			case "endshow":
				return null;

			default:
				PowerPointImportLog.AssertFail("Invalid target text");
				return null;
		}

		return new SlideJumpActionImport(eventType, actionContext, relativeSlide, null);
	}

	public static SlideJumpActionImport FromSlideIndex(ActionEventType eventType, int absoluteOriginalSlideIndex, ActionContext actionContext)
	{
		return new SlideJumpActionImport(eventType, actionContext, null, absoluteOriginalSlideIndex);
	}

	private RelativeSlide? RelativeSlide { get; }

	private int? AbsoluteOriginalSlideIndex { get; }

	/// <summary>
	/// Private, so the two factories are the only way in, and each sets exactly one of the two
	/// targets.
	/// </summary>
	private SlideJumpActionImport(ActionEventType eventType, ActionContext actionContext, RelativeSlide? relativeSlide, int? absoluteOriginalSlideIndex)
		: base(eventType, actionContext)
	{
		RelativeSlide = relativeSlide;
		AbsoluteOriginalSlideIndex = absoluteOriginalSlideIndex;
	}

	private ActionData? ActionData(IReadOnlyList<SourceSlide> sourceSlides)
	{
		if (AbsoluteOriginalSlideIndex != null)
		{
			var originalSlideIndex = AbsoluteOriginalSlideIndex.Value;
			// The index counts slides of the original deck and must lie within sourceSlides. The
			// GUID is that of the slide built from that entry.
			var slideGuid = sourceSlides[originalSlideIndex].FinalStorylineSlide.Guid;

			return new ActionData(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Enums.ActionSubType.Specific, slideGuid);
		}

		if (RelativeSlide != null)
		{
			int absoluteOriginalSlideIndex;

			// First and last are resolved to fixed slides here; for example, with five source
			// slides Last gives index 4. Previous and next stay relative and carry no GUID.
			switch (RelativeSlide)
			{
				case Actions.RelativeSlide.First:
					absoluteOriginalSlideIndex = 0;
					break;

				case Actions.RelativeSlide.Last:
					absoluteOriginalSlideIndex = sourceSlides.Count - 1;
					break;

				case Actions.RelativeSlide.Previous:
					return new ActionData(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Enums.ActionSubType.JumpToPrevious, null);

				case Actions.RelativeSlide.Next:
					return new ActionData(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Enums.ActionSubType.JumpToNext, null);

				default:
					throw new Exception("Invalid RelativeSlide value");
			}

			var slideGuid = sourceSlides[absoluteOriginalSlideIndex].FinalStorylineSlide.Guid;
			return new ActionData(Zaldaren.Design.Triggers.Action.jumpToSlide, Zaldaren.Enums.ActionSubType.Specific, slideGuid);
		}

		throw new Exception("Invalid action SlideJumpActionImport instance");
	}

	public override ITriggerBase? CreateShapeTrigger(IReadOnlyList<SourceSlide> sourceSlides)
	{
		var actionData = ActionData(sourceSlides);
		if (actionData == null)
		{
			return null;
		}

		var trigger = TriggerBaseCreator.Create();
		trigger.Data.Action = actionData.Action;
		trigger.Data.ActionSubType = actionData.ActionSubType;

		// Only specific jumps carry a GUID; previous and next leave JumpToSlideGuid untouched.
		if (actionData.Guid != null)
		{
			trigger.Data.JumpToSlideGuid = actionData.Guid.Value;
		}

		trigger.Data.OnStringEvent = OnStringEvent;

		return trigger;
	}

	public override ITriggerBase? CreateTextLinkTrigger(string hyperlinkText, IReadOnlyList<SourceSlide> sourceSlides)
	{
		var actionData = ActionData(sourceSlides);
		if (actionData == null)
		{
			return null;
		}

		// Text links use the hyperlink trigger type and carry the same jump data as shape
		// triggers. They also store the link text both as the target to open and as custom string
		// data.
		var trigger = TriggerBaseCreator.CreateHyperLinkTrigger();
		trigger.Data.Open = hyperlinkText;
		trigger.Data.Action = actionData.Action;
		trigger.Data.ActionSubType = actionData.ActionSubType;

		if (actionData.Guid != null)
		{
			trigger.Data.JumpToSlideGuid = actionData.Guid.Value;
		}

		trigger.Data.CustomActionData.StringData = hyperlinkText;

		trigger.Data.OnStringEvent = OnStringEvent;

		return trigger;
	}
}
