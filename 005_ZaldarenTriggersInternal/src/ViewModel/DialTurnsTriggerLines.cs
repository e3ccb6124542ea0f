/*
 * Specializes the base trigger-line model by building its source section as one dial block, with
 * every constructor argument handed unchanged to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class DialTurnsTriggerLines : TriggerLines
    {
        public DialTurnsTriggerLines(
            ITriggerParser triggerParser,
            ITrigger trigger,
            Grouping grouping,
            IResolver resolver,
            ITriggerModificationBehavior modificationBehavior
            )
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            // Single() throws unless the description lists exactly one source object, so zero or
            // several sources fail here instead of producing an empty or partial block.
            return new[] {new SourceDialBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping, ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>())};
        }
    }
}
