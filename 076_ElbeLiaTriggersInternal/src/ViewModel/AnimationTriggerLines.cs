/*
 * Trigger lines for animation triggers. They build a group key from the trigger's event, its
 * single source object and its animation Guid. They also supply the source block shown for the
 * trigger, which depends on whether its event string is the animation-complete event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren.Wpf;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class AnimationTriggerLines : TriggerLines
    {
        private ITriggerGroupKey groupKey;

        /// <summary>
        /// Built on first read and cached afterwards. Single() throws unless the description has
        /// exactly one source object.
        /// </summary>
        public override ITriggerGroupKey TriggerGroupKey =>
            groupKey ?? (groupKey = new AnimationGroupKey(
                Trigger.TriggerEvent,
                TriggerDescription.SourceObjects.Single().Guid,
                Trigger.AnimationGuid));

        public AnimationTriggerLines(
            ITrigger trigger,
            bool useGroup,
            ITriggerParser triggerParser,
            Zaldaren.IResolver resolver)
            : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
        {
            // The event string is read from the Trigger property, while the description comes from
            // the trigger argument. An exact "OnAnimationComplete" match selects the
            // animation-specific shape block, and every other event falls back to the plain shape
            // block.
            if (Trigger.OnStringEvent.Equals("OnAnimationComplete"))
            {
                return new[]
                {
                    new SourceAnimationShapeBlock(trigger,
                        trigger.GetDescription()
                            .SourceObjects.Single(),
                        ResolveUnit<SourceObjectGuidUnitFactory, Guid>())
                };
            }
            else
            {
                return new[]
                {
                    new SourceShapeBlock(trigger,
                        trigger.GetDescription()
                            .SourceObjects.Single(),
                        ResolveUnit<SourceObjectGuidUnitFactory, Guid>())
                };
            }
        }
    }
}
