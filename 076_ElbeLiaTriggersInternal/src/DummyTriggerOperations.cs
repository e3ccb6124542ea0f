/*
 * Stands in for trigger group operations where no real ones exist. Update scopes are empty
 * disposables, properties keep their defaults, and moving a trigger is refused.
 */
using System;
using Autofac.Util;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal;

internal sealed class DummyTriggerOperations : ITriggerGroupManager, ITriggerOperations
{
    public IDisposable BeginUpdate()
    {
        return new Disposable();
    }

    public IDisposable BeginUpdate(Func<bool> cancelFunc)
    {
        return new Disposable();
    }

    /// <summary>
    /// Groups and the two observables are never assigned here, so they read as null.
    /// </summary>
    public IEnumerable<IObjectGroup> Groups { get; }
    public bool IsClassicView { get; set; }
    public IObservable<System.Reactive.Unit> WhenUpdating { get; }
    public IObservable<System.Reactive.Unit> WhenRebuilt { get; }
    public GroupResult CurrentGroupResult { get; }

    public void MoveTrigger(ITriggerItem triggerItem, int newIndex)
    {
        // Callers must not reorder triggers through this object, because this call always throws.
        throw new NotSupportedException();
    }
}
