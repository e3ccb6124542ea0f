/*
 * Supplies drop-event wording to the shared multiple-shape builder. The builder counts
 * DropObjectGuids to choose between the single, two and many panel forms, and between the single
 * and multiple event wording and target label.
 */
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ObjectDroppedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
{
	protected override string SingleShapeText => PanelResources.ObjectDroppedSingle;
	protected override string TwoShapeText => PanelResources.ObjectDroppedTwo;
	protected override string ManyShapeText => PanelResources.ObjectDroppedMany;
	protected override string SingleEventText => WizardResources.DropSingleObjectEvent;
	protected override string MultipleEventText => WizardResources.DropMultipleObjectEvent;

	protected override IList<Guid> GetTargetGuids(ITrigger trigger)
	{
		return trigger.DropObjectGuids;
	}
}
