/*
 * Runs an action synchronously on the thread that owns the parent window when that window is a
 * control needing marshalling, otherwise directly on the caller's thread.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   Thread-safe execution of an <see cref="Action" />.
/// </summary>
internal sealed class Dispatcher : IDispatcher
{
    /// <inheritdoc />
    public void Invoke(IWin32Window parentWindow,
                       Action action)
    {
        if (parentWindow is Control { InvokeRequired: true } control)
        {
            control.Invoke(new MethodInvoker(() => action()));
        }
        else
        {
            action();
        }
    }
}
