/*
 * Shared text builder for events that involve a set of target shapes. Subclasses supply five
 * strings and the Guid list to count. The panel text has three forms: zero or one target gives the
 * single form, exactly two gives the two form, and three or more gives the many form. The event
 * wording and the target wizard label only tell one-or-fewer apart from more than one.
 */
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal abstract class MultipleShapeTriggerTextFactoryBase : ITriggerTextFactory
{
	protected abstract string SingleShapeText { get; }
	protected abstract string TwoShapeText { get; }
	protected abstract string ManyShapeText { get; }
	protected abstract string SingleEventText { get; }
	protected abstract string MultipleEventText { get; }

	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			GetFullText(trigger),
			new EventTriggerWizardLineText(GetEventText(trigger)),
			new ITriggerWizardLineText[] { new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape), new TriggerWizardLineText(WizardResources.WizardMultipleSource, GetTargetGuids(trigger).Count > 1 ? Properties.Resources.Targets : Zaldaren.Design.Properties.Resources.Target, ExampleText.Shape) });
	}

	private string GetFullText(ITrigger trigger)
	{
		var shapeCount = GetTargetGuids(trigger).Count;
		if (shapeCount <= 1)
		{
			return SingleShapeText;
		}

		if (shapeCount == 2)
		{
			return TwoShapeText;
		}

		return ManyShapeText;
	}

	private string GetEventText(ITrigger trigger)
	{
		if (GetTargetGuids(trigger).Count <= 1)
		{
			return SingleEventText;
		}

		return MultipleEventText;
	}

	protected abstract IList<Guid> GetTargetGuids(ITrigger trigger);
}
