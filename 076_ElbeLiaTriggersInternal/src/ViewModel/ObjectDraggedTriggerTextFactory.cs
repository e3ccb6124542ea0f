/*
 * Supplies drag-event wording and the HoverObjectGuids list to
 * MultipleShapeTriggerTextFactoryBase. The base class counts that list to choose the single, two
 * or many panel sentence, and it assembles all of the text.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ObjectDraggedTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
	{
		protected override string SingleShapeText => PanelResources.ObjectDraggedSingle;

		protected override string TwoShapeText => PanelResources.ObjectDraggedTwo;

		protected override string ManyShapeText => PanelResources.ObjectDraggedMany;

		protected override string SingleEventText => WizardResources.DragSingleObjectEvent;

		protected override string MultipleEventText => WizardResources.DragMultipleObjectEvent;

		protected override System.Collections.Generic.IList<System.Guid> GetTargetGuids(ITrigger trigger)
		{
			return trigger.HoverObjectGuids;
		}
	}
}
