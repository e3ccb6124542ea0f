using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Capture.InputEvents.Helper;

/// <summary>
/// Accessibility (WinEvent) values the capture hooks hand to their handlers, and the reads of the
/// accessible object (oleacc.dll) under the cursor or behind a WinEvent.
/// </summary>
public static class AccessibilityHelper
{
    /// <summary>
    /// The Win32 WinEvent codes the recorder listens for (winuser.h values).
    /// </summary>
    public enum WinEvent
    {
        EVENT_SYSTEM_FOREGROUND = 0x0003,
        EVENT_SYSTEM_DIALOGSTART = 0x0010,
        EVENT_SYSTEM_DIALOGEND = 0x0011,
        EVENT_OBJECT_SHOW = 0x8002,
        EVENT_OBJECT_FOCUS = 0x8005,
        EVENT_OBJECT_LOCATIONCHANGE = 0x800B
    }

    /// <summary>
    /// The accessible roles (oleacc.h values) the recording reads.
    /// </summary>
    public enum Role
    {
        ROLE_SYSTEM_NONE = 0,
        ROLE_SYSTEM_MENUBAR = 0x2,
        BORDER = 0x13,
        ROLE_SYSTEM_TOOLTIP = 0xD,
        ROLE_SYSTEM_MENUPOPUP = 0xB,
        ROLE_SYSTEM_MENUITEM = 0xC,
        ROLE_SYSTEM_LINK = 0x1E,
        ROLE_SYSTEM_LISTITEM = 0x22,
        ROLE_SYSTEM_STATICTEXT = 0x29,
        TEXT = 0x2A,
        ROLE_SYSTEM_BUTTONDROPDOWN = 0x38
    }

    /// <summary>
    /// The accessible state flags (oleacc.h values).
    /// </summary>
    [Flags]
    public enum ObjectState
    {
        STATE_SYSTEM_NORMAL = 0,
        STATE_SYSTEM_FOCUSED = 0x4,
        STATE_SYSTEM_INVISIBLE = 0x8000,
        STATE_SYSTEM_LINKED = 0x400000
    }

    /// <summary>
    /// The state flags under their short name.
    /// </summary>
    public static class State
    {
        public const ObjectState STATE_SYSTEM_LINKED = ObjectState.STATE_SYSTEM_LINKED;
    }

    /// <summary>
    /// The child id that names the object itself.
    /// </summary>
    public const int SELF = 0;

    /// <summary>
    /// IAccessible (oleacc.idl), its members up to accLocation in their vtable order.
    /// </summary>
    [ComImport, Guid("618736E0-3C3D-11CF-810C-00AA00389B71"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAccessible
    {
        [return: MarshalAs(UnmanagedType.IDispatch)] object get_accParent();
        int get_accChildCount();
        [return: MarshalAs(UnmanagedType.IDispatch)] object get_accChild(object varChild);
        [return: MarshalAs(UnmanagedType.BStr)] string get_accName(object varChild);
        [return: MarshalAs(UnmanagedType.BStr)] string get_accValue(object varChild);
        [return: MarshalAs(UnmanagedType.BStr)] string get_accDescription(object varChild);
        object get_accRole(object varChild);
        object get_accState(object varChild);
        [return: MarshalAs(UnmanagedType.BStr)] string get_accHelp(object varChild);
        int get_accHelpTopic([MarshalAs(UnmanagedType.BStr)] out string pszHelpFile, object varChild);
        [return: MarshalAs(UnmanagedType.BStr)] string get_accKeyboardShortcut(object varChild);
        object get_accFocus();
        object get_accSelection();
        [return: MarshalAs(UnmanagedType.BStr)] string get_accDefaultAction(object varChild);
        void accSelect(int flagsSelect, object varChild);
        void accLocation(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight, object varChild);
    }

    /// <summary>
    /// A regular font of the given face and size, for a control whose own font is not known.
    /// </summary>
    public static Interfaces.IFontDescriptor CreateFontDescriptor(string name, float size, GraphicsUnit unit) =>
        new Model.FontDescriptor(name, size, unit, FontStyle.Regular);

    /// <summary>
    /// The accessible object at a screen point and the child there; null where there is none or no
    /// accessibility runtime.
    /// </summary>
    public static IAccessible? GetAccessibleObject(Point point, out object child)
    {
        child = SELF;
        try
        {
            if (AccessibleObjectFromPoint(new POINT { x = point.X, y = point.Y }, out IAccessible acc, out object varChild) == 0)
            {
                child = varChild ?? SELF;
                return acc;
            }
        }
        catch (Exception e) when (e is DllNotFoundException or EntryPointNotFoundException)
        {
        }
        return null;
    }

    /// <summary>
    /// The accessible object behind a WinEvent; null where there is none or no accessibility runtime.
    /// </summary>
    public static IAccessible? GetAccessibleObject(nint hWnd, int idObject, int idChild, out object child)
    {
        child = SELF;
        try
        {
            if (AccessibleObjectFromEvent(hWnd, idObject, idChild, out IAccessible acc, out object varChild) == 0)
            {
                child = varChild ?? SELF;
                return acc;
            }
        }
        catch (Exception e) when (e is DllNotFoundException or EntryPointNotFoundException)
        {
        }
        return null;
    }

    public static Rectangle GetLocation(IAccessible? a, object child)
    {
        if (a == null)
        {
            return Rectangle.Empty;
        }
        a.accLocation(out int left, out int top, out int width, out int height, child);
        return new Rectangle(left, top, width, height);
    }

    public static Role GetRole(IAccessible a, object child) => a.get_accRole(child) is int role ? (Role)role : Role.ROLE_SYSTEM_NONE;

    public static ObjectState GetState(IAccessible a, object child) => a.get_accState(child) is int state ? (ObjectState)state : ObjectState.STATE_SYSTEM_NORMAL;

    public static string GetName(IAccessible a, object child) => a.get_accName(child);

    public static string GetValue(IAccessible a, object child) => a.get_accValue(child);

    public static int WindowFromAccessibleObject(IAccessible a, ref nint hWnd) => WindowFromAccessibleObject((object)a, ref hWnd);

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int x;
        public int y;
    }

    [DllImport("oleacc.dll")]
    private static extern int AccessibleObjectFromPoint(POINT pt, [MarshalAs(UnmanagedType.Interface)] out IAccessible ppacc, out object pvarChild);

    [DllImport("oleacc.dll")]
    private static extern int AccessibleObjectFromEvent(nint hwnd, int dwObjectID, int dwChildID, [MarshalAs(UnmanagedType.Interface)] out IAccessible ppacc, out object pvarChild);

    [DllImport("oleacc.dll", EntryPoint = "WindowFromAccessibleObject")]
    private static extern int WindowFromAccessibleObject([MarshalAs(UnmanagedType.Interface)] object pacc, ref nint phwnd);
}
