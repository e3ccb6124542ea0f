/*
 * Supplies intersect-event wording to the shared multiple-shape builder. The builder counts
 * IntersectObjectGuids to choose between the single, two and many panel forms, and between the
 * single and multiple event wording and target label.
 */
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ObjectIntersectsTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
{
	protected override string SingleShapeText => PanelResources.ObjectIntersectsSingle;
	protected override string TwoShapeText => PanelResources.ObjectIntersectsTwo;
	protected override string ManyShapeText => PanelResources.ObjectIntersectsMany;
	protected override string SingleEventText => WizardResources.IntersectsSingleEvent;
	protected override string MultipleEventText => WizardResources.IntersectsMultipleEvent;

	protected override IList<Guid> GetTargetGuids(ITrigger trigger)
	{
		return trigger.IntersectObjectGuids;
	}
}
