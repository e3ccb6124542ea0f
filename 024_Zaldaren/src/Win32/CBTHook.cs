using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zaldaren.Win32;

/// <summary>
/// A CBT hook on the calling thread that reports windows being created and destroyed, and whether
/// each is a dialog window (class "#32770").
/// </summary>
public class CBTHook : WindowsHook
{
    private const int HCBT_CREATEWND = 3;
    private const int HCBT_DESTROYWND = 4;

    public event CBTEventHandler WindowCreated;
    public event CBTEventHandler WindowDestroyed;

    public CBTHook() : base(HookType.WH_CBT)
    {
    }

    protected override void OnHookInvoked(HookEventArgs e)
    {
        base.OnHookInvoked(e);
        switch (e.HookCode)
        {
            case HCBT_CREATEWND:
                WindowCreated?.Invoke(this, new CBTEventArgs(e.wParam, IsDialogWindow(e.wParam)));
                break;
            case HCBT_DESTROYWND:
                WindowDestroyed?.Invoke(this, new CBTEventArgs(e.wParam, IsDialogWindow(e.wParam)));
                break;
        }
    }

    private static bool IsDialogWindow(IntPtr handle)
    {
        var className = new StringBuilder(256);
        GetClassName(handle, className, className.Capacity);
        return className.ToString() == "#32770";
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
}
