/*
 * Exposes the current grouping of triggers into object groups, holds the classic-view flag, and
 * moves a trigger item to a new index. WhenUpdating and WhenRebuilt let observers react to
 * rebuilds of the grouping.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using Zaldaren.Design.Triggers;
namespace ElbeLia.Triggers.Internal.ViewModel;
/// <summary>
/// Stateless
/// </summary>
internal interface ITriggerGroupManager : ITriggerOperations
{
    IEnumerable<IObjectGroup> Groups { get; }
    bool IsClassicView { get; set; }

    GroupResult CurrentGroupResult { get; }
    IObservable<Unit> WhenUpdating { get; }
    IObservable<Unit> WhenRebuilt { get; }
    void MoveTrigger(ITriggerItem triggerItem, int newIndex);
}
