/*
 * Group key that buckets triggers by event name, treating next-button and previous-button clicks
 * as plain clicks so they share one group.
 */
using System;
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerEventGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
{
    private readonly string? eventString;

    public TriggerEventGroupKey(ITrigger trigger)
    {
        // For example, OnNextButtonClick and OnPrevButtonClick both become OnClick and compare
        // equal to a key built from an OnClick trigger.
        eventString = trigger.OnStringEvent.Equals("OnNextButtonClick") || trigger.OnStringEvent.Equals("OnPrevButtonClick") ? "OnClick" : trigger.OnStringEvent;
    }

    public bool Equals(ITriggerGroupKey? other)
    {
        return other is TriggerEventGroupKey eventGroup && string.Equals(eventString, eventGroup.eventString);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (this == obj)
            return true;
        // Object equality requires the exact runtime type, after which comparison falls to the
        // event string.
        if (obj.GetType() != GetType())
            return false;

        return Equals((ITriggerGroupKey)(TriggerEventGroupKey)obj);
    }

    public override int GetHashCode()
    {
        return unchecked(eventString is not null ? eventString.GetHashCode() : 0);
    }
}
