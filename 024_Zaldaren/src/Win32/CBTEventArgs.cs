using System;

namespace Zaldaren.Win32;

/// <summary>
/// A window created or destroyed, as a CBT hook reports it.
/// </summary>
public sealed class CBTEventArgs : EventArgs
{
    public CBTEventArgs(IntPtr handle, bool isDialogWindow)
    {
        Handle = handle;
        IsDialogWindow = isDialogWindow;
    }

    public IntPtr Handle { get; }

    public bool IsDialogWindow { get; }
}
