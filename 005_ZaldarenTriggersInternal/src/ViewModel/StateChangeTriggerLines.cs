/*
 * Builds trigger lines for a state-change trigger, which may have several source objects. It
 * supplies a grouping key and the source blocks shown on the line and in the wizard, and each
 * block resolves its own Guid-list unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class StateChangeTriggerLines : MultiSourceTriggerLines
    {
        private ITriggerGroupKey groupKey;

        /// <summary>
        /// Built on first read and then cached. Under Default grouping, triggers are grouped by
        /// state, sources and options through StateChangeGroupKey; under any other grouping, the
        /// base key is used.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey => groupKey ?? (groupKey = Grouping == Grouping.Default
                     ? new StateChangeGroupKey(Trigger.StateName, TriggerDescription.SourceObjects.Select(a => a.Guid), Trigger.StateInclude, Trigger.StatesAreNot)
                     : base.TriggerGroupKey);

        public StateChangeTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            // With TargetObjectAction grouping, each source gets its own block, so two sources
            // give two blocks; any other grouping, or no sources, gives one combined block. The
            // Select is deferred, so blocks are created anew on each enumeration.
            if (Grouping == Grouping.TargetObjectAction && TriggerDescription.SourceObjects.Any())
            {
                return TriggerDescription.SourceObjects.Select(source => new SourceObjectStateChangeShapeBlock(Trigger, source, 
                    this.ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>()));
            }
            return new[] { new SourceMultipleShapeBlock(Trigger, this.ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>()) };
        }

        protected override IEnumerable<IBlock> CreateWizardMultipleSource()
        {
            return CreateWizardMultipleSource(new UnassignedWizardMultipleSourceBlock(Trigger,
                    this.ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>()),
                TriggerDescription.SourceObjects.Select(source => (IBlock)new StateChangeWizardMultipleSourceBlock(Trigger, source,
                    this.ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>())));
        }
    }
}
