/*
 * Supplies drag-event wording to the shared multiple-shape builder. The builder counts
 * HoverObjectGuids to choose between the single, two and many panel forms, and between the single
 * and multiple event wording and target label.
 */
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ObjectDraggedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
{
	protected override string SingleShapeText => PanelResources.ObjectDraggedSingle;
	protected override string TwoShapeText => PanelResources.ObjectDraggedTwo;
	protected override string ManyShapeText => PanelResources.ObjectDraggedMany;
	protected override string SingleEventText => WizardResources.DragSingleObjectEvent;
	protected override string MultipleEventText => WizardResources.DragMultipleObjectEvent;

	protected override IList<Guid> GetTargetGuids(ITrigger trigger)
	{
		return trigger.HoverObjectGuids;
	}
}
