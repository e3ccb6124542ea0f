using System;
using System.Windows.Forms;

namespace Zaldaren.Licensing;

/// <summary>
///   Contract to expose the concept of thread-safe execution of an <see cref="Action" />.
/// </summary>
public interface IDispatcher
{
    /// <summary>
    /// Runs the action on the window's UI thread when needed, and otherwise synchronously on the
    /// caller.
    /// </summary>
    void Invoke(IWin32Window parentWindow,
                Action action);
}
