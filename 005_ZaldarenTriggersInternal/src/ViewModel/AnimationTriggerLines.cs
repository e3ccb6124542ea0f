/*
 * Builds trigger lines for animation triggers, each tied to exactly one source object. The group
 * key and the source block both come from that single source object, so a trigger with zero or
 * several sources throws from Single().
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class AnimationTriggerLines : TriggerLines
    {
        private ITriggerGroupKey groupKey;

        /// <summary>
        /// The key is computed on first access and cached. Under Action grouping, triggers on the
        /// same source object and animation share one group. Other groupings use the base key.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey => groupKey ?? (groupKey = Grouping != Grouping.Action ? base.TriggerGroupKey : new AnimationGroupKey(TriggerDescription.SourceObjects.Single().Guid, Trigger.AnimationGuid));

        public AnimationTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            // An animation-complete event gets an animation-specific source block, and any other
            // event gets a plain shape block. Both are bound to the same source object and
            // source-object GUID unit.
            if (Trigger.OnStringEvent.Equals("OnAnimationComplete"))
                return new[] { new SourceAnimationShapeBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping, ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>()) };
            return new[] { new SourceShapeBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping, ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>()) };
        }
    }
}
