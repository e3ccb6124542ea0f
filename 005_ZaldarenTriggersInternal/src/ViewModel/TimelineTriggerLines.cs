/*
 * Supplies the source and time blocks shown for a timeline trigger and chooses its group key. The
 * source block wraps the trigger's single source object. The time block is a cue-point block when
 * the trigger's cue point is valid and a seconds block otherwise. The event group key is computed
 * once in the constructor and is returned only under source-object-event grouping.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TimelineTriggerLines : TriggerLines
    {
        public override ITriggerGroupKey TriggerGroupKey
        {
            get
            {
                switch (Grouping)
                {
                    case Grouping.SourceObjectEvent:
                        return EventGroupKey;
                    default:
                        return base.TriggerGroupKey;
                }
            }
        }

        /// <summary>
        /// Fixed at construction, so the trigger's event string is checked only once.
        /// </summary>
        private ITriggerGroupKey EventGroupKey { get; }

        public TimelineTriggerLines(
            ITriggerParser triggerParser,
            ITrigger trigger,
            Grouping grouping,
            IResolver resolver,
            ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior)
        {
            EventGroupKey = CreateEvenGroupKey();
        }

        /// <summary>
        /// Single() throws unless the description lists exactly one source object; the text
        /// argument is not used here.
        /// </summary>
        protected override IEnumerable<IBlock> CreateSource(string text) =>
            new[]
            {
                new SourceTimelineBlock(
                    Trigger,
                    TriggerDescription.SourceObjects.Single(),
                    Grouping,
                    ResolveUnit<SourceObjectGuidUnitFactory, System.Guid>(),
                    null)
            };

        protected override IEnumerable<IBlock> CreateTime() =>
            Trigger.IsCuePointValid
            ? (IEnumerable<IBlock>) new[]
            {
                new SourceTimelineCuePointBlock(Trigger, ResolveUnit<MarkerUnitFactory, IMarker>())
            }
            : new[]
            {
                new SourceTimelineTimeBlock(Trigger, ResolveUnit<TimeSecondsUnitFactory, double>())
            };

        private ITriggerGroupKey CreateEvenGroupKey()
        {
            // Only the OnTimelineEvent event gets a timeline-specific key; any other event falls
            // back to the base key, so source-object-event grouping then matches the default.
            if (Trigger.OnStringEvent.Equals("OnTimelineEvent"))
            {
                return new OnTimelineTriggerGroupKey(Trigger);
            }
            return base.TriggerGroupKey;
        }
    }
}
