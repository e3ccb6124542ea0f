/*
 * Applies a trigger setting either to one trigger or to every trigger in its group, depending on
 * whether the group manager is in classic view.
 */
using System;
using System.Linq;
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerGroupingBehavior : ITriggerModificationBehavior
{
    private readonly ITriggerGroupManager triggerGroupManager;
    private readonly ITriggersUndoManager triggersUndoManager;

    public TriggerGroupingBehavior(ITriggerGroupManager triggerGroupManager, ITriggersUndoManager triggersUndoManager)
    {
        this.triggerGroupManager = triggerGroupManager;
        this.triggersUndoManager = triggersUndoManager;
    }

    public void SetGroup<T>(IObjectGroupKey objectGroupKey, ITriggerGroupKey triggerGroupKey, Action<T, ITrigger> setAction, T value, ITrigger trigger)
    {
        // In classic view only the given trigger changes, and no undo group is opened here.
        if (triggerGroupManager.IsClassicView)
        {
            setAction(value, trigger);
            return;
        }

        // Outside classic view the trigger argument is not used; every trigger in the matching
        // group changes within one undo group.
        using var _ = triggersUndoManager.BeginUndoGrouping(Properties.Resources.ChangeTrigger);
        SetAllTriggersInGroup(value, objectGroupKey, triggerGroupKey, setAction);
    }

    private void SetAllTriggersInGroup<T>(T value, IObjectGroupKey objectGroupKey, ITriggerGroupKey triggerGroupKey, Action<T, ITrigger> setAction)
    {
        // The group is found by object grouping id, then by trigger group key. SingleOrDefault
        // throws on duplicates, and no match changes nothing.
        var group = triggerGroupManager.Groups.SingleOrDefault(group => group.GroupingId.Equals(objectGroupKey.Id))?.Groups
            .SingleOrDefault(group => Equals(group.TriggerGroupKey, triggerGroupKey));

        if (group is null)
        {
            return;
        }

        foreach (var triggerItem in group.Items)
        {
            setAction(value, triggerItem.Trigger);
        }
    }
}
