/*
 * Groups "timeline reaches" triggers by trigger time: two keys are equal and hash alike when their
 * TriggerTime values match. Constructing a key for any other event throws NotSupportedException.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class OnTimelineTriggerGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
{
    private readonly ITrigger trigger;

    public OnTimelineTriggerGroupKey(ITrigger trigger)
    {
        this.trigger = trigger;
        // Exact, case-sensitive match on the event string. Any other event is rejected at
        // construction, so no key exists for it.
        if (!trigger.OnStringEvent.Equals("OnTimelineEvent"))
        {
            throw new NotSupportedException("This group key can only be used with 'timeline reaches' events");
        }
    }

    public bool Equals(ITriggerGroupKey other)
    {
        if (other is not OnTimelineTriggerGroupKey otherGroup) return false;
        // Only the time is compared, so different triggers at the same time fall into one group.
        return trigger.TriggerTime.Equals(otherGroup.trigger.TriggerTime);
    }

    #region Overrides of Object

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Here the runtime types must match exactly. The typed Equals accepts any
        // OnTimelineTriggerGroupKey, including derived ones.
        if (obj.GetType() != GetType()) return false;
        return Equals((ITriggerGroupKey)obj);
    }

    public override int GetHashCode() => trigger.TriggerTime.GetHashCode();

    #endregion Overrides of Object
}
