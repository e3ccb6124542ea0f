/*
 * Builds trigger lines for a slider-moves trigger, reusing the base TriggerLines behavior and
 * supplying only the source part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SliderMovesTriggerLines : TriggerLines
    {
        public SliderMovesTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(string text)
        {
            // Single() requires the trigger description to hold exactly one source object, and
            // zero or several throw InvalidOperationException; that block gets a Guid unit from
            // SourceObjectGuidUnitFactory.
            return new[]
            {
                new SourceSliderBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping,
                    this.ResolveUnit<SourceObjectGuidUnitFactory, Guid>())
            };
        }
    }
}
