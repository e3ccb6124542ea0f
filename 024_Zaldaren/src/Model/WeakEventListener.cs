using System;
using System.Windows;

namespace Zaldaren.Model;

/// <summary>
/// Hands the events a weak event manager delivers to a handler, so that the source of the event
/// does not keep the subscriber alive.
/// </summary>
public class WeakEventListener<TEventArgs> : IWeakEventListener where TEventArgs : EventArgs
{
    private readonly EventHandler<TEventArgs> handler;

    public WeakEventListener(EventHandler<TEventArgs> handler)
    {
        this.handler = handler;
    }

    public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
    {
        handler(sender, (TEventArgs)e);
        return true;
    }
}
