/*
 * Base for item lists that forward another object's Updated event as their own, with the selection
 * suspended while listeners run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal abstract class ItemsBase : IItems
{
    private readonly ISuspendable suspendableSelection;
    private readonly IUpdateable updateable;

    public abstract IEnumerator<IItem> GetEnumerator();

    public event EventHandler Updated;

    protected ItemsBase(ISuspendable suspendableSelection, IUpdateable updateable)
    {
        this.suspendableSelection = suspendableSelection;
        this.updateable = updateable;

        // Subscribes during construction, so events can arrive before a derived constructor
        // finishes.
        RegisterForEvents();
    }

    public virtual void Dispose()
    {
        // Detaches from the source; while attached, the source keeps this list reachable through
        // the handler.
        UnregisterForEvents();
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private void RegisterForEvents()
    {
        updateable.Updated += OnUpdateableUpdated;
    }

    private void UnregisterForEvents()
    {
        updateable.Updated -= OnUpdateableUpdated;
    }

    protected virtual void OnUpdateableUpdated(object sender, EventArgs eventArgs)
    {
        NotifyUpdated();
    }

    private void NotifyUpdated()
    {
        OnUpdated(this, EventArgs.Empty);
    }

    private void OnUpdated(object sender, EventArgs eventArgs)
    {
        var handler = Updated;
        // With no listeners, the selection is not suspended.
        if (handler == null)
            return;
        
        // The selection stays suspended for the whole handler call and resumes after the call
        // returns.
        suspendableSelection.Suspend();
        handler(sender, eventArgs);
        suspendableSelection.Resume();
    }
}
