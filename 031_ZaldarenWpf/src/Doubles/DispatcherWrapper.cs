using System;
using System.Windows.Threading;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// The WPF dispatcher behind <see cref="IDispatcher"/>; a call waits until the callback has run on
/// the dispatcher's thread.
/// </summary>
public sealed class DispatcherWrapper : IDispatcher
{
    private readonly Dispatcher dispatcher;

    public DispatcherWrapper(Dispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
    }

    public void Invoke(Action callback) => dispatcher.Invoke(callback);

    public T Invoke<T>(Func<T> callback) => dispatcher.Invoke(callback);

    public bool CheckAccess() => dispatcher.CheckAccess();
}
