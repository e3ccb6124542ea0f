/*
 * Builds text for a trigger's name line. The name resource serves as both panel and wizard text,
 * with an empty example and no further wizard lines.
 */
using System;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class NameTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			WizardResources.TriggerName,
			new TriggerWizardLineText(WizardResources.TriggerName, WizardResources.TriggerNameTitle, string.Empty),
			Array.Empty<ITriggerWizardLineText>());
	}
}
