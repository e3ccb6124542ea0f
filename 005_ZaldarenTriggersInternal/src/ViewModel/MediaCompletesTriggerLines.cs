/*
 * Builds the view-model lines for a trigger fired when media completes, and shows its source as
 * one media block tied to the trigger's source object.
 */
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MediaCompletesTriggerLines : TriggerLines
    {
        public MediaCompletesTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior) : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            var units = ResolveUnit<SourceMediaTriggerUnitFactoryBase, IShape>();
            // Single() throws unless the trigger description has exactly one source object.
            return new IBlock[] { new SourceMediaBlock(Trigger, TriggerDescription.SourceObjects.Single(), units) };
        }
    }
}
