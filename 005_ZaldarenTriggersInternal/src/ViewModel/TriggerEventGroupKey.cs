/*
 * Groups triggers by the event that fires them, treating next- and previous-button clicks as plain
 * clicks. The normalised event name is the only state, and both Equals overloads and GetHashCode
 * use it.
 */
using System;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class TriggerEventGroupKey : ITriggerGroupKey
    {
        private readonly string eventString;

        /// <summary>
        /// OnStringEvent must not be null, since Equals is called on it directly.
        /// </summary>
        public TriggerEventGroupKey(ITrigger trigger)
        {
            //normalize these 2 events since they are the same in our world.
            if (trigger.OnStringEvent.Equals("OnNextButtonClick") || trigger.OnStringEvent.Equals("OnPrevButtonClick"))
            {
                this.eventString = "OnClick";
            }
            else
            {
                // Other event names are kept as they are, and the comparison below is ordinal and
                // case-sensitive.
                this.eventString = trigger.OnStringEvent;
            }
        }

        public bool Equals(ITriggerGroupKey other)
        {
            TriggerEventGroupKey b = other as TriggerEventGroupKey;
            if (b == null)
            {
                return false;
            }

            return string.Equals(eventString, b.eventString);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type matching rejects subclasses even when their event strings match.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((TriggerEventGroupKey) obj);
        }

        public override int GetHashCode()
        {
            return (this.eventString != null ? this.eventString.GetHashCode() : 0);
        }
    }
}
