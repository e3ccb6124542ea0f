using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Win32;

/// <summary>
/// A mouse hook on the calling thread that reports each mouse message with its MOUSEHOOKSTRUCT.
/// </summary>
public class MouseHook : WindowsHook, IDisposable
{
    public event MouseHookEventHandler MouseHookEvent;

    public MouseHook() : base(HookType.WH_MOUSE)
    {
    }

    protected override void OnHookInvoked(HookEventArgs e)
    {
        base.OnHookInvoked(e);
        var mouseHookStruct = Marshal.PtrToStructure<MOUSEHOOKSTRUCT>(e.lParam);
        MouseHookEvent?.Invoke(this, new MouseHookEventArgs((WindowMessage)(int)e.wParam, e.wParam, e.lParam, mouseHookStruct));
    }

    public void Dispose()
    {
        Uninstall();
    }
}
