/*
 * Builds text for the event where objects' states change. Create branches on the raw number of
 * GUIDs in StatesObjectsGuids: none gives only the object line, one adds a state line, and more
 * also switch the event line to the all, any or none wording of StateInclude. GetFullText chooses
 * the panel sentence separately, from the number of GUIDs that FindShape resolves, so the two
 * counts can differ. When StateChangeTriggerHelper.IsNotLogicFlipped returns true, the is and
 * is-not sense is inverted for the single-object sentence and the state line, but not for the
 * many-object sentences.
 */
using System;
using System.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ObjectStateChangeTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			// With no objects chosen, the wizard shows only the object line and the singular event
			// text.
			if (trigger.StatesObjectsGuids.Count == 0)
			{
				return new TriggerText(GetFullText(trigger),
				                       new EventTriggerWizardLineText(WizardResources.StateOfEventSingular),
				                       new[] { new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape) }
				                       );
			}
			// The state line is shared by the one-object and the many-object branches below.
			var statesLine = new TriggerWizardLineText(GetStateLine(trigger), TriggersResources.State, ExampleText.State);
			if (trigger.StatesObjectsGuids.Count == 1)
			{
				return new TriggerText(GetFullText(trigger),
				                       new EventTriggerWizardLineText(WizardResources.StateOfEventSingular),
				                       new[]
				                       {
					                       new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape),
					                       statesLine
				                       }
				                       );
			}
			// Two or more GUIDs: the event text follows StateInclude, and an unlisted value throws
			// ArgumentOutOfRangeException.
			return new TriggerText(GetFullText(trigger),
			                       new EventTriggerWizardLineText(GetWizardEventText(trigger)),
			                       new[]
			                       {
				                       new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape),
				                       statesLine
			                       }
			                       );
		}

		private static string GetFullText(ITrigger trigger)
		{
			// Counts only the GUIDs that resolve to a shape. For example, three GUIDs of which
			// only one resolves give a single-object sentence, even though Create used the
			// StateInclude event line.
			var count = trigger.StatesObjectsGuids.Count(obj => trigger.FindShape(obj) != null);
			if (count <= 1)
			{
				// When the helper reports flipped logic, the choice is inverted, so IsAre then
				// yields the is-not sentence. This is the same inversion that
				// GetTriggerWizardAreNot applies.
				if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
				{
					return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? PanelResources.ObjectStateChangesSingleIsNot : PanelResources.ObjectStateChangesSingleIs;
				}
				return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? PanelResources.ObjectStateChangesSingleIs : PanelResources.ObjectStateChangesSingleIsNot;
			}
			// Two or more resolved shapes: StateInclude picks all, any or none, and StatesAreNot
			// picks the positive or negated form, without the flip applied above.
			switch (trigger.StateInclude)
			{
				case TriggerWizardInclude.includeAll:
					return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? PanelResources.ObjectStateChangesManyAllAre : PanelResources.ObjectStateChangesManyAllAreNot;
				case TriggerWizardInclude.includeAnyOf:
					return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? PanelResources.ObjectStateChangesManyAnyAre : PanelResources.ObjectStateChangesManyAnyAreNot;
				case TriggerWizardInclude.includeNoneOf:
					return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? PanelResources.ObjectStateChangesManyNoneAre : PanelResources.ObjectStateChangesManyNoneAreNot;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Maps StateInclude to the multi-object event line. It is only reached from Create when
		/// there are two or more GUIDs.
		/// </summary>
		private static string GetWizardEventText(ITrigger trigger)
		{
			switch (trigger.StateInclude)
			{
				case TriggerWizardInclude.includeAll:
					return WizardResources.StateAllOfEvent;
				case TriggerWizardInclude.includeAnyOf:
					return WizardResources.StateAtLeastOneOfEvent;
				case TriggerWizardInclude.includeNoneOf:
					return WizardResources.StateNoneOfEvent;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Returns the effective is or is-not setting: the stored StatesAreNot, inverted when the
		/// logic is flipped.
		/// </summary>
		private static TriggerWizardAreNot GetTriggerWizardAreNot(ITrigger trigger)
		{
			if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
			{
				return trigger.StatesAreNot == TriggerWizardAreNot.IsAre ? TriggerWizardAreNot.IsAreNot : TriggerWizardAreNot.IsAre;
			}
			return trigger.StatesAreNot;
		}

		/// <summary>
		/// A null or empty StateName shows the generic state prompt whatever the is or is-not
		/// setting. Otherwise the effective setting picks the negated or the positive wording.
		/// </summary>
		private static string GetStateLine(ITrigger trigger)
		{
			if (string.IsNullOrEmpty(trigger.StateName))
			{
				return WizardResources.State;
			}
			if (GetTriggerWizardAreNot(trigger) != TriggerWizardAreNot.IsAre)
			{
				return WizardResources.IsNotState;
			}
			return WizardResources.IsState;
		}
	}
}
