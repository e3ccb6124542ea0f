using System;

namespace Zaldaren.Win32;

/// <summary>
/// One mouse hook notification: the message and the hook's parameters.
/// </summary>
public sealed class MouseHookEventArgs : EventArgs
{
    public readonly WindowMessage m;
    public readonly IntPtr wParam;
    public readonly IntPtr lParam;
    public readonly MOUSEHOOKSTRUCT MouseHookStruct;

    public MouseHookEventArgs(WindowMessage m, IntPtr wParam, IntPtr lParam, MOUSEHOOKSTRUCT mouseHookStruct)
    {
        this.m = m;
        this.wParam = wParam;
        this.lParam = lParam;
        MouseHookStruct = mouseHookStruct;
    }
}
