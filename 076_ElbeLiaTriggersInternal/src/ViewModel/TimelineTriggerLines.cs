using System;
using System.Collections.Generic;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using System.Linq;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TimelineTriggerLines : TriggerLines
    {
        /// <summary>
        /// The key is chosen once, after the base constructor has run, and is not recomputed when
        /// the trigger changes later.
        /// </summary>
        public TimelineTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver) => EventGroupKey = CreateEventGroupKey();

        public override ITriggerGroupKey TriggerGroupKey => EventGroupKey;

        private ITriggerGroupKey EventGroupKey { get; }

        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text)
        {
            return new[]
            {
                new SourceTimelineBlock(trigger, trigger.GetDescription().SourceObjects.Single(), ResolveUnit<SourceObjectGuidUnitFactory, Guid>(), null)

            };
        }

        private ITriggerGroupKey CreateEventGroupKey()
        {
            // Only the exact string "OnTimelineEvent" selects the timeline key; every other event
            // falls back to the base key.
            if (Trigger.OnStringEvent.Equals("OnTimelineEvent"))
                return new OnTimelineTriggerGroupKey(Trigger);

            // Calls the base property directly because this class's override returns
            // EventGroupKey, which is not yet set during construction.
            return base.TriggerGroupKey;
        }
    }
}
