/*
 * Holds one group of trigger items with its header line items, and is identified solely by its
 * group key.
 */
using System.Collections.Generic;
using System.Linq;
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerGroup : ITriggerGroup
{
    public IReadOnlyList<ILineItem> Header { get; }

    /// <summary>
    /// False for an empty group, since no item is enabled.
    /// </summary>
    public bool HeaderEnabled => Items.Any(item => item.Enabled);

    public IReadOnlyList<ITriggerItem> Items { get; }

    public ITriggerGroupKey TriggerGroupKey { get; }

    public TriggerGroup(ITriggerGroupKey triggerGroupKey, IReadOnlyList<ILineItem> header, IReadOnlyList<ITriggerItem> triggerItems)
    {
        TriggerGroupKey = triggerGroupKey;
        Header = header;
        Items = triggerItems;
    }

    public void EditHeader()
    {
        // The header acts through the first item; First throws if the group has no items.
        Items.First().Edit();
    }

    public void FocusHeader()
    {
        Items.First().Focus();
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (this == obj)
            return true;

        return obj is ITriggerGroup objGroup && Equals(objGroup);
    }

    /// <summary>
    /// Two groups are equal when their keys are equal, whatever their items or headers, which keeps
    /// Equals consistent with GetHashCode.
    /// </summary>
    private bool Equals(ITriggerGroup other)
    {
        return Equals(TriggerGroupKey, other.TriggerGroupKey);
    }

    public override int GetHashCode()
    {
        return unchecked(TriggerGroupKey is not null ? TriggerGroupKey.GetHashCode() : 0);
    }

    public delegate ITriggerGroup Factory(ITriggerGroupKey triggerGroupKey, IReadOnlyList<ILineItem> header, IReadOnlyList<ITriggerItem> triggerItems);
}
