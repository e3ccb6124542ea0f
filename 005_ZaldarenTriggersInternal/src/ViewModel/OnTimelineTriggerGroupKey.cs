/*
 * Groups "OnTimelineEvent" triggers by where they fire on the timeline. Two keys are equal when
 * both have a valid cue point with the same value. They are also equal when neither has one and
 * their times match. GetHashCode hashes the same field that Equals compares.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class OnTimelineTriggerGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
    {
        /// <summary>
        /// The trigger's cue point and time are read on every call, not copied here. Changing them
        /// therefore changes this key's equality and hash.
        /// </summary>
        private readonly ITrigger trigger;

        public OnTimelineTriggerGroupKey(ITrigger trigger)
        {
            this.trigger = trigger;
            // Any other event string throws NotSupportedException.
            if (!trigger.OnStringEvent.Equals("OnTimelineEvent"))
            {
                throw new NotSupportedException("This group key can only be used with 'timeline reaches' events");
            }
        }

        public bool Equals(ITriggerGroupKey other)
        {
            var otherKey = other as OnTimelineTriggerGroupKey;
            if (otherKey == null)
            {
                return false;
            }

            // A cue-point key never equals a time-based key.
            if (trigger.IsCuePointValid != otherKey.trigger.IsCuePointValid)
            {
                return false;
            }
            if (trigger.IsCuePointValid)
            {
                return trigger.CuePoint == otherKey.trigger.CuePoint;
            }
            // float.Epsilon is the smallest positive float, so this is effectively exact equality.
            // For example, 2.0 and 2.0 match.
            return Math.Abs(trigger.TimeSeconds - otherKey.trigger.TimeSeconds) < float.Epsilon;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) 
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a subclass instance is never equal through
            // this overload.
            if (obj.GetType() != GetType()) 
                return false;
            return Equals((ITriggerGroupKey)obj);
        }

        public override int GetHashCode()
        {
            if (!trigger.IsCuePointValid)
            {
                return trigger.TimeSeconds.GetHashCode();
            }
            return trigger.CuePoint.GetHashCode();
        }
    }
}
