/*
 * Collects every trigger reachable from a slide into one flat list: first the triggers of each
 * slide in its condition scope, then those of each shape in scope. Each is tagged with the slide
 * that hosts it. Later entries with an id already seen are then dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class TriggerFlatListBuilder
{
	internal static List<TriggerModel> Build(Zaldaren.Design.ISlideBase slideBase)
	{
		var triggers = new List<TriggerModel>();

		foreach (var scopeSlide in SlideContextHelper.EnumerateConditionScopeSlideBases(slideBase))
		{
			if (scopeSlide.Triggers != null)
			{
				// The host slide is used when found; the scope slide only when the lookup returns
				// null.
				triggers.AddRange(scopeSlide.Triggers.Select(trigger =>
					new TriggerModel(trigger, GetTriggerSerializationSlide(trigger) ?? scopeSlide)));
			}
		}

		foreach (var shape in SlideContextHelper.EnumerateConditionScopeShapes(slideBase))
		{
			if (shape.Triggers != null)
			{
				// Shape triggers fall back to the shape's slide, then to the starting slide.
				triggers.AddRange(shape.Triggers.Select(trigger =>
					new TriggerModel(trigger, GetTriggerSerializationSlide(trigger) ?? shape.Slide ?? slideBase)));
			}
		}

		return DedupeTriggersById(triggers);
	}

	/// <summary>
	/// Triggers are owned by one serialization slide; inherited master content is referenced from scope
	/// lists but must not be re-serialized under every slide/layout context.
	/// </summary>
	private static Zaldaren.Design.ISlideBase GetTriggerSerializationSlide(Zaldaren.Design.Triggers.ITriggerBase trigger)
	{
		return SlideContextHelper.GetTriggerHostSlide(trigger);
	}

	private static List<TriggerModel> DedupeTriggersById(List<TriggerModel> triggers)
	{
		// Zero or one entries return the same list instance unchanged.
		if (triggers.Count <= 1)
		{
			return triggers;
		}

		var uniqueTriggers = new List<TriggerModel>(triggers.Count);
		// Ids compare ignoring case, so "A1" and "a1" count as one; the first kept means slide
		// triggers win over shape triggers.
		var seenIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		foreach (var trigger in triggers)
		{
			if (trigger is null)
			{
				continue;
			}

			// Triggers with a null or empty Id are all kept; null entries are skipped.
			if (string.IsNullOrEmpty(trigger.Id) || seenIds.Add(trigger.Id))
			{
				uniqueTriggers.Add(trigger);
			}
		}

		return uniqueTriggers;
	}
}
