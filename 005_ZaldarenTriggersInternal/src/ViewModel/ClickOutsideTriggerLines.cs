/*
 * Builds trigger lines for click-outside triggers, which can have several source objects. The
 * normal view and the wizard view both build their source blocks from the trigger's source object
 * list. Every block gets a unit from the same click-outside object factory, which works with a
 * collection of GUIDs.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ClickOutsideTriggerLines : MultiSourceTriggerLines
    {
        public ClickOutsideTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            // Only TargetObjectAction grouping with at least one source splits the sources into
            // one block each. Otherwise, even with no sources, one combined block stands for them
            // all.
            if (Grouping == Grouping.TargetObjectAction && TriggerDescription.SourceObjects.Any())
                return TriggerDescription.SourceObjects.Select(source => new SourceClickOutsideIndividualShapeBlock(Trigger, source, ResolveUnit<ClickOutsideObjectUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>()));
            return new[] { new SourceMultipleShapeBlock(Trigger, ResolveUnit<ClickOutsideObjectUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>()) };
        }

        protected override IEnumerable<IBlock> CreateWizardMultipleSource()
        {
            // The wizard view gets an unassigned block plus one block per source object, combined
            // by the base class overload.
            return CreateWizardMultipleSource(new UnassignedWizardMultipleSourceBlock(Trigger, ResolveUnit<ClickOutsideObjectUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>()), TriggerDescription.SourceObjects.Select(source =>
                new WizardMultipleSourceBlock(Trigger, source, ResolveUnit<ClickOutsideObjectUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>())));
        }
    }
}
