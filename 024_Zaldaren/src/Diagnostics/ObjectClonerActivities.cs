/*
 * Turns each cloning step into an activity. It writes the step's start event, using the type's
 * ToString text as the payload where a type is given, and hands the matching stop method,
 * uncalled, to Create with the step's activity type.
 */
using System;

namespace Zaldaren.Diagnostics
{
    internal sealed class ObjectClonerActivities : Activities<IObjectClonerEventSource>, IObjectClonerActivities
    {
        public ObjectClonerActivities(IObjectClonerEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity CloneActivity(Type type)
        {
            // type must be non-null, since ToString is called on it. The text is written before
            // the activity exists.
            EventSource.CloneStart(type.ToString());
            return Create(ActivityType.ObjectClonerClone, EventSource.CloneStop);
        }

        public IActivity CloneActivityNew(Type type)
        {
            EventSource.CloneNewStart(type.ToString());
            return Create(ActivityType.ObjectClonerCloneNew, EventSource.CloneNewStop);
        }

        public IActivity CloneMemberActivity(Type type)
        {
            EventSource.CloneMemberStart(type.ToString());
            return Create(ActivityType.ObjectClonerCloneMember, EventSource.CloneMemberStop);
        }

        /// <summary>
        /// No type is recorded for a collection clone, so its start event has no payload.
        /// </summary>
        public IActivity CloneCollectionActivity()
        {
            EventSource.CloneCollectionStart();
            return Create(ActivityType.ObjectClonerCloneCollection, EventSource.CloneCollectionStop);
        }

        public IActivity BuildDelegateForTypeActivity(Type type)
        {
            EventSource.BuildDelegateForTypeStart(type.ToString());
            return Create(ActivityType.ObjectClonerBuildDelegateForType, EventSource.BuildDelegateForTypeStop);
        }

        public IActivity BuildDelegateForCollectionActivity(Type type)
        {
            EventSource.BuildDelegateForCollectionStart(type.ToString());
            return Create(ActivityType.ObjectClonerBuildDelegateForCollection, EventSource.BuildDelegateForCollectionStop);
        }
    }
}
