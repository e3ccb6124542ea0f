using System;

namespace Zaldaren.Win32;

/// <summary>
/// The arguments a hook procedure receives.
/// </summary>
public class HookEventArgs : EventArgs
{
    public readonly int HookCode;
    public readonly IntPtr wParam;
    public readonly IntPtr lParam;

    public HookEventArgs(int hookCode, IntPtr wParam, IntPtr lParam)
    {
        HookCode = hookCode;
        this.wParam = wParam;
        this.lParam = lParam;
    }
}
