using System;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// The WPF dispatcher as its users call it, so that code can take the dispatcher or a double of it.
/// </summary>
public interface IDispatcher
{
    void Invoke(Action callback);

    T Invoke<T>(Func<T> callback);

    /// <summary>True on the dispatcher's own thread.</summary>
    bool CheckAccess();
}
