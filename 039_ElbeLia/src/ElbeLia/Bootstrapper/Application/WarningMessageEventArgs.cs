using System;

namespace ElbeLia.Bootstrapper.Application;

/// <summary>
/// Carries a warning text to show the user.
/// </summary>
internal sealed class WarningMessageEventArgs : EventArgs
{
    public WarningMessageEventArgs(string warningMessage) => WarningMessage = warningMessage;

    public string WarningMessage { get; }
}
