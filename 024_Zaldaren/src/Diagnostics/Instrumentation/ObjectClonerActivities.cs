/*
 * Traces object cloning as start/stop activities. Clone, CloneNew, CloneMember, CloneCollection
 * and the two delegate-building steps each pair a Start event with a Stop event on the cloner
 * source. The Type given to an activity goes to Create as state; only the start delegate turns it
 * into text with ToString, and every stop delegate ignores it. LegacyCloneCalled and
 * TypeMissingCopyConstructor are single events with no stop.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class ObjectClonerActivities : Activities<ObjectClonerEventSource>
    {
        public ObjectClonerActivities(ObjectClonerEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity CloneActivity(Type type)
        {
            // Type.ToString yields the full type name, so a List<int> is logged as
            // "System.Collections.Generic.List`1[System.Int32]".
            return Create(
                type,
                (eventSource, value) => eventSource.CloneStart(value.ToString()),
                (eventSource, _) => eventSource.CloneStop(),
                nameof(CloneActivity));
        }

        /// <summary>
        /// Same shape as CloneActivity but on the CloneNew event pair, so the two cloning paths
        /// show up as distinct spans.
        /// </summary>
        public IActivity CloneActivityNew(Type type)
        {
            return Create(
                type,
                (eventSource, value) => eventSource.CloneNewStart(value.ToString()),
                (eventSource, _) => eventSource.CloneNewStop(),
                nameof(CloneActivityNew));
        }

        /// <summary>
        /// A member clone started inside an enclosing clone becomes a nested span, because both
        /// event pairs are recursive.
        /// </summary>
        public IActivity CloneMemberActivity(Type type)
        {
            return Create(
                type,
                (eventSource, value) => eventSource.CloneMemberStart(value.ToString()),
                (eventSource, _) => eventSource.CloneMemberStop(),
                nameof(CloneMemberActivity));
        }

        /// <summary>
        /// Collections take no type argument, so the stateless Create overload is used and the
        /// start event carries no data.
        /// </summary>
        public IActivity CloneCollectionActivity()
        {
            return Create(
                eventSource => eventSource.CloneCollectionStart(),
                eventSource => eventSource.CloneCollectionStop(),
                nameof(CloneCollectionActivity));
        }

        /// <summary>
        /// Unlike the clone activities, this one is paired with non-recursive events.
        /// </summary>
        public IActivity BuildDelegateForTypeActivity(Type type)
        {
            return Create(
                type,
                (eventSource, value) => eventSource.BuildDelegateForTypeStart(value.ToString()),
                (eventSource, _) => eventSource.BuildDelegateForTypeStop(),
                nameof(BuildDelegateForTypeActivity));
        }

        /// <summary>
        /// The type's text is fixed at start; the stop event records only that the delegate build
        /// ended.
        /// </summary>
        public IActivity BuildDelegateForCollectionActivity(Type type)
        {
            return Create(
                type,
                (eventSource, value) => eventSource.BuildDelegateForCollectionStart(value.ToString()),
                (eventSource, _) => eventSource.BuildDelegateForCollectionStop(),
                nameof(BuildDelegateForCollectionActivity));
        }
    }

    [EventSource(Name = "Zaldaren-360-ObjectCloner")]
    public sealed class ObjectClonerEventSource : EventSourceWithActivities<ObjectClonerActivities>
    {
        /// <summary>
        /// Start and Stop IDs come in consecutive pairs, each distinct within this source and equal
        /// to the number passed to WriteEvent.
        /// </summary>
        private const int CloneStartId = 1;

        /// <summary>
        /// Recursive lets a clone start while another clone is still active, so the inner start
        /// opens a nested span instead of closing the outer one.
        /// </summary>
        [Event(CloneStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneStart(string type)
        {
            WriteEvent(CloneStartId, type);
        }
        
        private const int CloneStopId = 2;

        [Event(CloneStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneStop()
        {
            WriteEvent(CloneStopId);
        }
        
        private const int CloneNewStartId = 3;

        [Event(CloneNewStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneNewStart(string type)
        {
            WriteEvent(CloneNewStartId, type);
        }

        private const int CloneNewStopId = 4;

        [Event(CloneNewStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneNewStop()
        {
            WriteEvent(CloneNewStopId);
        }

        private const int CloneMemberStartId = 5;

        [Event(CloneMemberStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneMemberStart(string type)
        {
            WriteEvent(CloneMemberStartId, type);
        }

        private const int CloneMemberStopId = 6;

        [Event(CloneMemberStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneMemberStop()
        {
            WriteEvent(CloneMemberStopId);
        }

        private const int CloneCollectionStartId = 7;

        [Event(CloneCollectionStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneCollectionStart()
        {
            WriteEvent(CloneCollectionStartId);
        }

        private const int CloneCollectionStopId = 8;

        [Event(CloneCollectionStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneCollectionStop()
        {
            WriteEvent(CloneCollectionStopId);
        }

        private const int LegacyCloneCalledId = 9;

        /// <summary>
        /// Written on its own with no stop pair, so it marks a call rather than a span.
        /// </summary>
        [Event(LegacyCloneCalledId, Level = EventLevel.Informational)]
        public void LegacyCloneCalled()
        {
            WriteEvent(LegacyCloneCalledId);
        }

        private const int BuildDelegateForTypeStartId = 10;

        /// <summary>
        /// Without the Recursive option, starting this activity while one of the same name is
        /// active ends the earlier one first.
        /// </summary>
        [Event(BuildDelegateForTypeStartId, Level = EventLevel.Informational)]
        public void BuildDelegateForTypeStart(string type)
        {
            WriteEvent(BuildDelegateForTypeStartId, type);
        }

        private const int BuildDelegateForTypeStopId = 11;

        [Event(BuildDelegateForTypeStopId, Level = EventLevel.Informational)]
        public void BuildDelegateForTypeStop()
        {
            WriteEvent(BuildDelegateForTypeStopId);
        }

        /// <summary>
        /// A single event that names the type, written outside any activity pairing.
        /// </summary>
        private const int TypeMissingCopyConstructorId = 12;

        [Event(TypeMissingCopyConstructorId, Level = EventLevel.Informational)]
        public void TypeMissingCopyConstructor(string type)
        {
            WriteEvent(TypeMissingCopyConstructorId, type);
        }

        private const int BuildDelegateForCollectionStartId = 13;

        [Event(BuildDelegateForCollectionStartId, Level = EventLevel.Informational)]
        public void BuildDelegateForCollectionStart(string type)
        {
            WriteEvent(BuildDelegateForCollectionStartId, type);
        }

        private const int BuildDelegateForCollectionStopId = 14;

        [Event(BuildDelegateForCollectionStopId, Level = EventLevel.Informational)]
        public void BuildDelegateForCollectionStop()
        {
            WriteEvent(BuildDelegateForCollectionStopId);
        }

        /// <summary>
        /// Supplies the ObjectClonerActivities instance that the Activities property caches.
        /// </summary>
        protected override ObjectClonerActivities CreateActivitiesInstance()
        {
            return new ObjectClonerActivities(this);
        }
    }
}
