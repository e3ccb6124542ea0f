using System;
using System.Windows.Threading;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Passes calls to the UI thread's dispatcher.
/// </summary>
internal sealed class DispatcherWrapper : IDispatcher
{
    private readonly Dispatcher dispatcher;

    public DispatcherWrapper(Dispatcher dispatcher) => this.dispatcher = dispatcher;

    public void InvokeShutdown() => dispatcher.InvokeShutdown();

    /// <summary>
    /// Synchronous: the caller blocks until the callback has run on the dispatcher's thread.
    /// </summary>
    public void Invoke(Action callback) => dispatcher.Invoke(callback);
}
