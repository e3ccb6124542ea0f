/*
 * Shared text builder for events that involve a source object and a set of other objects.
 * Subclasses supply only the wording and the list of target GUIDs. Create calls GetTargetGuids
 * three times per call, once for each count-based choice, so the wording stays consistent only if
 * every call returns the same list. The panel sentence has three forms by count, and the event
 * line has two.
 */
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal abstract class MultipleShapeTriggerTextFactoryBase : ITriggerTextFactory
	{
		protected abstract string SingleShapeText { get; }

		protected abstract string TwoShapeText { get; }

		protected abstract string ManyShapeText { get; }

		protected abstract string SingleEventText { get; }

		protected abstract string MultipleEventText { get; }

		/// <summary>
		/// Supplies the GUID list whose Count drives every wording choice. An empty list counts as
		/// single.
		/// </summary>
		protected abstract IList<System.Guid> GetTargetGuids(ITrigger trigger);

		public ITriggerText Create(ITrigger trigger)
		{
			// The second wizard line is labelled Targets when there is more than one GUID and
			// Target otherwise, which matches the single and multiple split of the event line.
			return new TriggerText(GetFullText(trigger),
			                       new EventTriggerWizardLineText(GetEventText(trigger)),
			                       new[]
			                       {
				                       new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape),
				                       new TriggerWizardLineText(WizardResources.WizardMultipleSource, GetTargetGuids(trigger).Count > 1 ? TriggersResources.Targets : DesignResources.Target, ExampleText.Shape)
			                       }
			                       );
		}

		/// <summary>
		/// For example, zero or one GUID gives SingleShapeText, two GUIDs give TwoShapeText, and
		/// three or more give ManyShapeText.
		/// </summary>
		private string GetFullText(ITrigger trigger)
		{
			var count = GetTargetGuids(trigger).Count;
			if (count <= 1)
			{
				return SingleShapeText;
			}
			if (count == 2)
			{
				return TwoShapeText;
			}
			return ManyShapeText;
		}

		/// <summary>
		/// There are only two forms here: more than one GUID selects the multiple-object event
		/// text.
		/// </summary>
		private string GetEventText(ITrigger trigger)
		{
			if (GetTargetGuids(trigger).Count <= 1)
			{
				return SingleEventText;
			}
			return MultipleEventText;
		}
	}
}
