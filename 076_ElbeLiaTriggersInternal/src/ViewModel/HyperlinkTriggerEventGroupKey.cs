/*
 * Provides a group key under which two hyperlink triggers are equal only when they wrap the very
 * same legacy trigger instance.
 */
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class HyperlinkTriggerEventGroupKey : ITriggerGroupKey, IEquatable<ITriggerGroupKey>
{
    private readonly ITriggerBase trigger;

    public HyperlinkTriggerEventGroupKey(ITrigger trigger)
    {
        this.trigger = trigger.LegacyTrigger;
    }

    public bool Equals(ITriggerGroupKey other)
    {
        return ReferenceEquals(this.trigger, (other as HyperlinkTriggerEventGroupKey)?.trigger);
    }
}
