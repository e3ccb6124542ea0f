/*
 * Intersection-event variant of the shared multiple-shape text builder. The count of
 * IntersectObjectGuids decides the wording: up to one GUID gives the single forms, two gives the
 * two-object sentence, and more gives the many forms.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ObjectIntersectsTriggerTextFactory : MultipleShapeTriggerTextFactoryBase
	{
		protected override string SingleShapeText => PanelResources.ObjectIntersectsSingle;

		protected override string TwoShapeText => PanelResources.ObjectIntersectsTwo;

		protected override string ManyShapeText => PanelResources.ObjectIntersectsMany;

		protected override string SingleEventText => WizardResources.IntersectsSingleEvent;

		protected override string MultipleEventText => WizardResources.IntersectsMultipleEvent;

		protected override System.Collections.Generic.IList<System.Guid> GetTargetGuids(ITrigger trigger)
		{
			return trigger.IntersectObjectGuids;
		}
	}
}
