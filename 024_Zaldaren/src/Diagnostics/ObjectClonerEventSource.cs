/*
 * Publishes informational events about object cloning under one provider name. Clone, CloneNew,
 * CloneMember and CloneCollection come as start and stop pairs marked Recursive, so one clone may
 * open inside another of the same kind. Building delegates for a type or a collection is timed by
 * plain start and stop pairs. LegacyCloneCalled and TypeMissingCopyConstructor are single markers,
 * and type payloads arrive as strings.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics
{
    [EventSource(Name = "Zaldaren-360-ObjectCloner")]
    internal class ObjectClonerEventSource : EventSource, IObjectClonerEventSource
    {
        /// <summary>
        /// Start and stop events sit on consecutive ids, and the names ending in Start and Stop let
        /// EventSource link each pair into one activity.
        /// </summary>
        private const int CloneStartId = 1;
        private const int CloneStopId = 2;
        private const int CloneNewStartId = 3;
        private const int CloneNewStopId = 4;
        private const int CloneMemberStartId = 5;
        private const int CloneMemberStopId = 6;
        private const int CloneCollectionStartId = 7;
        private const int CloneCollectionStopId = 8;
        private const int LegacyCloneCalledId = 9;
        private const int BuildDelegateForTypeStartId = 10;
        private const int BuildDelegateForTypeStopId = 11;
        private const int TypeMissingCopyConstructorId = 12;
        private const int BuildDelegateForCollectionStartId = 13;
        private const int BuildDelegateForCollectionStopId = 14;

        /// <summary>
        /// Recursive lets a CloneStart come while another Clone activity is still open, giving the
        /// inner clone its own nested activity.
        /// </summary>
        [Event(CloneStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneStart(string type)
        {
            // The string is the type text produced by ObjectClonerActivities. It goes through the
            // base string overload, not the pinned-string helpers.
            WriteEvent(CloneStartId, type);
        }

        [Event(CloneStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneStop()
        {
            WriteEvent(CloneStopId);
        }

        [Event(CloneNewStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneNewStart(string type)
        {
            WriteEvent(CloneNewStartId, type);
        }

        [Event(CloneNewStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneNewStop()
        {
            WriteEvent(CloneNewStopId);
        }

        [Event(CloneMemberStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneMemberStart(string type)
        {
            WriteEvent(CloneMemberStartId, type);
        }

        [Event(CloneMemberStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneMemberStop()
        {
            WriteEvent(CloneMemberStopId);
        }

        [Event(CloneCollectionStartId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneCollectionStart()
        {
            WriteEvent(CloneCollectionStartId);
        }

        [Event(CloneCollectionStopId, Level = EventLevel.Informational, ActivityOptions = EventActivityOptions.Recursive)]
        public void CloneCollectionStop()
        {
            WriteEvent(CloneCollectionStopId);
        }

        /// <summary>
        /// A single marker with no stop and no payload, and not Recursive, recording only that the
        /// call happened.
        /// </summary>
        [Event(LegacyCloneCalledId, Level = EventLevel.Informational)]
        public void LegacyCloneCalled()
        {
            WriteEvent(LegacyCloneCalledId);
        }

        /// <summary>
        /// Delegate building is timed but not Recursive, unlike the clone pairs above.
        /// </summary>
        [Event(BuildDelegateForTypeStartId, Level = EventLevel.Informational)]
        public void BuildDelegateForTypeStart(string type)
        {
            WriteEvent(BuildDelegateForTypeStartId, type);
        }

        [Event(BuildDelegateForTypeStopId, Level = EventLevel.Informational)]
        public void BuildDelegateForTypeStop()
        {
            WriteEvent(BuildDelegateForTypeStopId);
        }

        /// <summary>
        /// A single marker carrying the type name, with no matching stop.
        /// </summary>
        [Event(TypeMissingCopyConstructorId, Level = EventLevel.Informational)]
        public void TypeMissingCopyConstructor(string type)
        {
            WriteEvent(TypeMissingCopyConstructorId, type);
        }

        /// <summary>
        /// Same shape as the type delegate pair, with the collection type as the payload.
        /// </summary>
        [Event(BuildDelegateForCollectionStartId, Level = EventLevel.Informational)]
        public void BuildDelegateForCollectionStart(string type)
        {
            WriteEvent(BuildDelegateForCollectionStartId, type);
        }

        [Event(BuildDelegateForCollectionStopId, Level = EventLevel.Informational)]
        public void BuildDelegateForCollectionStop()
        {
            WriteEvent(BuildDelegateForCollectionStopId);
        }
    }
}
