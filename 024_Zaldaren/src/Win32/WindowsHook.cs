using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Win32;

/// <summary>
/// A Windows hook of one type. Install hooks the calling thread, InstallGlobal every thread of the
/// desktop (the low-level types); each call is reported through HookInvoked and passed on to the
/// next hook.
/// </summary>
public class WindowsHook
{
    private readonly HookType hookType;
    // Held in a field so the delegate is not collected while the native hook still calls it.
    private readonly HookProc filterFunc;
    private IntPtr hookHandle;

    public event EventHandler<HookEventArgs> HookInvoked;

    public WindowsHook(HookType hookType)
    {
        this.hookType = hookType;
        filterFunc = CoreHookProc;
    }

    public bool IsInstalled => hookHandle != IntPtr.Zero;

    public void Install()
    {
        if (!IsInstalled)
            hookHandle = SetWindowsHookEx((int)hookType, filterFunc, IntPtr.Zero, GetCurrentThreadId());
    }

    public void InstallGlobal()
    {
        if (!IsInstalled)
            hookHandle = SetWindowsHookEx((int)hookType, filterFunc, GetModuleHandle(null), 0);
    }

    public void Uninstall()
    {
        if (IsInstalled)
        {
            UnhookWindowsHookEx(hookHandle);
            hookHandle = IntPtr.Zero;
        }
    }

    protected virtual void OnHookInvoked(HookEventArgs e)
    {
        HookInvoked?.Invoke(this, e);
    }

    private nint CoreHookProc(int code, nint wParam, nint lParam)
    {
        // A negative code must go straight to the next hook.
        if (code >= 0)
            OnHookInvoked(new HookEventArgs(code, wParam, lParam));
        return CallNextHookEx(hookHandle, code, wParam, lParam);
    }

    [DllImport("user32.dll", SetLastError = true)]
    private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

    [DllImport("user32.dll")]
    private static extern bool UnhookWindowsHookEx(IntPtr hhk);

    [DllImport("user32.dll")]
    private static extern nint CallNextHookEx(IntPtr hhk, int nCode, nint wParam, nint lParam);

    [DllImport("kernel32.dll")]
    private static extern int GetCurrentThreadId();

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr GetModuleHandle(string lpModuleName);
}
