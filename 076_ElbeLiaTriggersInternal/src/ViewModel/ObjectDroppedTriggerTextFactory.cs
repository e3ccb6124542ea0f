/*
 * Drop-event variant of the shared multiple-shape text builder. The base class counts
 * DropObjectGuids to choose between the single, two and many panel sentences and between the
 * single and multiple event lines.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ObjectDroppedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
	{
		protected override string SingleShapeText => PanelResources.ObjectDroppedSingle;

		protected override string TwoShapeText => PanelResources.ObjectDroppedTwo;

		protected override string ManyShapeText => PanelResources.ObjectDroppedMany;

		protected override string SingleEventText => WizardResources.DropSingleObjectEvent;

		protected override string MultipleEventText => WizardResources.DropMultipleObjectEvent;

		protected override System.Collections.Generic.IList<System.Guid> GetTargetGuids(ITrigger trigger)
		{
			return trigger.DropObjectGuids;
		}
	}
}
