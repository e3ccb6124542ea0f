using System;

namespace Zaldaren.Threading;

/// <summary>
/// Carries the new status text of a <see cref="StatusMessageEventHandler"/> event.
/// </summary>
public sealed class StatusMessageEventArgs : EventArgs
{
    public StatusMessageEventArgs(string statusMessage)
    {
        StatusMessage = statusMessage;
    }

    public string StatusMessage { get; }
}
