/*
 * Builds the block lines for a state-change trigger. The plain source is one multi-shape block.
 * The wizard source pairs an unassigned block with one state-change block for each source object
 * that has a shape. Each block gets its own unit resolved from StatesObjectsGuidsUnitFactory.
 */
using System;
using System.Collections.Generic;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using System.Linq;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class StateChangeTriggerLines : TriggerLines
    {
        private ITriggerGroupKey groupKey;

        public StateChangeTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        /// <summary>
        /// Built on first read from the state name, the source-object Guids and both state flags,
        /// then cached in groupKey, so later edits to the trigger do not change the key this
        /// instance returns.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey => groupKey ??= new StateChangeGroupKey(Trigger.StateName, TriggerDescription.SourceObjects.Select(a => a.Guid), Trigger.StateInclude, Trigger.StatesAreNot);

        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
        {
            return new IBlock[]
            {
                new SourceMultipleShapeBlock(trigger, ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>())

            };
        }

        protected override IEnumerable<IBlock> CreateWizardMultipleSource(ITrigger trigger)
        {
            return CreateWizardMultipleSource(new UnassignedWizardMultipleSourceBlock(trigger, ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>()),
                trigger.GetDescription().SourceObjects
                       .Where(obj => obj.Shape != null)
                       .Select(source => new SourceObjectStateChangeShapeBlock(trigger, source, ResolveUnit<StatesObjectsGuidsUnitFactory, IEnumerable<Guid>>())));
        }
    }
}
