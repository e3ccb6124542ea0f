using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.InputEvents.Model.RawInputEvents;
using Zaldaren.Capture.Recording;
using Zaldaren.Capture.Settings;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;

namespace Zaldaren.Capture.WindowsHooks;

/// <summary>
/// Listens to the user's mouse and keyboard (low-level hooks) and to the window and object changes
/// (WinEvent hooks) while a recording runs. Each input gets the next index and a marker stored in the
/// movie through the recording operations; mouse and keyboard inputs are made into raw events on the
/// thread pool and handed on there. Nothing is handed on while paused.
/// </summary>
public sealed class InputEventListener : DisposableBase
{
    private const HookType WH_MOUSE_LL = (HookType)14;
    private const int OBJID_CARET = -8;
    private const int WINEVENT_OUTOFCONTEXT = 0;

    private readonly IRecordingOperations recordingOperations;
    private readonly InputEventIndexer indexer;
    private readonly BackgroundColorLookup bglookup;
    private readonly WindowsHook mouseHook = new(WH_MOUSE_LL);
    private readonly WindowsHook keyboardHook = new(HookType.WH_KEYBOARD_LL);
    private readonly WinEventProc winEventProc;
    private readonly List<nint> winEventHooks = new();
    private bool moveWindowsToRecordingArea;
    private Point lastMouseDown;
    private volatile bool paused;

    public InputEventListener(IRecordingOperations recordingOperations, InputEventIndexer indexer, BackgroundColorLookup bglookup)
    {
        this.recordingOperations = recordingOperations;
        this.indexer = indexer;
        this.bglookup = bglookup;
        winEventProc = OnWinEvent;
        mouseHook.HookInvoked += OnMouseHook;
        keyboardHook.HookInvoked += OnKeyboardHook;
    }

    public event ThreadPoolProcessedInputEventHandler MouseEvent;
    public event ThreadPoolProcessedInputEventHandler KeyboardEvent;
    public event ThreadPoolProcessedInputEventHandler FocusChanged;
    public event WinEventHandler CaretChanged;
    public event WinEventHandler TooltipOpened;
    public event WinEventHandler DialogOpened;
    public event WinEventHandler DialogClosed;
    public event WinForegroundEventHandler WindowToForeground;

    /// <summary>
    /// The recorded area on the screen; handed to each input.
    /// </summary>
    public PhysicalRect RecordingRectangle { get; set; }

    public bool Paused
    {
        get => paused;
        set => paused = value;
    }

    public void StartMonitoring(ICaptureSettingProperties settings, Screen screen, LogicalRect recordingRectangle)
    {
        RecordingRectangle = new PhysicalRect(recordingRectangle.UnwrapPhysical());
        moveWindowsToRecordingArea = settings.MoveWindowsToRecordingArea;
        mouseHook.InstallGlobal();
        keyboardHook.InstallGlobal();
        foreach (var winEvent in new[]
                 {
                     AccessibilityHelper.WinEvent.EVENT_SYSTEM_FOREGROUND,
                     AccessibilityHelper.WinEvent.EVENT_SYSTEM_DIALOGSTART,
                     AccessibilityHelper.WinEvent.EVENT_SYSTEM_DIALOGEND,
                     AccessibilityHelper.WinEvent.EVENT_OBJECT_SHOW,
                     AccessibilityHelper.WinEvent.EVENT_OBJECT_FOCUS,
                     AccessibilityHelper.WinEvent.EVENT_OBJECT_LOCATIONCHANGE
                 })
        {
            winEventHooks.Add(SetWinEventHook((uint)winEvent, (uint)winEvent, IntPtr.Zero, winEventProc, 0, 0, WINEVENT_OUTOFCONTEXT));
        }
    }

    public void EndMonitoring()
    {
        mouseHook.Uninstall();
        keyboardHook.Uninstall();
        foreach (var hook in winEventHooks)
        {
            UnhookWinEvent(hook);
        }
        winEventHooks.Clear();
    }

    private Rectangle RecordingRect => RecordingRectangle.UnwrapLogical();

    private int StoreMarker(string name)
    {
        int markerid = indexer.GetNextMarkerID();
        recordingOperations.StoreMarker(markerid, name);
        return markerid;
    }

    private void OnMouseHook(object sender, HookEventArgs e)
    {
        var code = (MouseEventCode)(int)e.wParam;
        if (paused || code == MouseEventCode.WM_MOUSEMOVE)
        {
            return;
        }

        var hookData = Marshal.PtrToStructure<MSLLHOOKSTRUCT>(e.lParam);
        var position = new Point(hookData.x, hookData.y);
        var travel = new Size(position.X - lastMouseDown.X, position.Y - lastMouseDown.Y);
        if (code is MouseEventCode.WM_LBUTTONDOWN or MouseEventCode.WM_RBUTTONDOWN or MouseEventCode.WM_MBUTTONDOWN or MouseEventCode.WM_XBUTTONDOWN)
        {
            lastMouseDown = position;
        }

        int index = indexer.GetNextIndex();
        int markerid = StoreMarker(code.ToString());
        var recordingRect = RecordingRect;
        nint wparam = e.wParam;
        ThreadPool.QueueUserWorkItem(_ => MouseEvent?.Invoke(new MouseRawInputEvent(index, wparam, position, markerid, travel, recordingRect)));
    }

    private void OnKeyboardHook(object sender, HookEventArgs e)
    {
        if (paused)
        {
            return;
        }

        const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
        var hookData = Marshal.PtrToStructure<user32.KBDLLHOOKSTRUCT>(e.lParam);
        bool keyDown = (int)e.wParam is WM_KEYDOWN or WM_SYSKEYDOWN;
        var modifiers = Control.ModifierKeys;
        var keyStroke = new KeyStroke((Keys)hookData.vkCode, (modifiers & Keys.Shift) != 0, (modifiers & Keys.Control) != 0, (modifiers & Keys.Alt) != 0);
        int index = indexer.GetNextIndex();
        int markerid = StoreMarker(keyDown ? "KeyDown" : "KeyUp");
        var recordingRect = RecordingRect;
        nint focus = user32.GetForegroundWindow();
        ThreadPool.QueueUserWorkItem(_ => KeyboardEvent?.Invoke(new KeyboardRawInputEvent(index, markerid, keyDown, keyStroke, focus, recordingRect)));
    }

    private void OnWinEvent(nint hWinEventHook, uint eventType, nint hWnd, int idObject, int idChild, int dwEventThread, uint dwmsEventTime)
    {
        if (paused)
        {
            return;
        }

        var winEvent = (AccessibilityHelper.WinEvent)eventType;
        switch (winEvent)
        {
            case AccessibilityHelper.WinEvent.EVENT_OBJECT_LOCATIONCHANGE when idObject != OBJID_CARET:
                return;
            case AccessibilityHelper.WinEvent.EVENT_OBJECT_SHOW when !IsTooltip(hWnd):
                return;
        }

        int index = indexer.GetNextIndex();
        int markerid = StoreMarker(winEvent.ToString());
        var recordingRect = RecordingRect;
        switch (winEvent)
        {
            case AccessibilityHelper.WinEvent.EVENT_SYSTEM_FOREGROUND:
                WindowToForeground?.Invoke(markerid, index, winEvent, hWnd, idObject, idChild, dwEventThread, moveWindowsToRecordingArea, recordingRect);
                break;
            case AccessibilityHelper.WinEvent.EVENT_SYSTEM_DIALOGSTART:
                DialogOpened?.Invoke(markerid, index, winEvent, hWnd, idObject, idChild, dwEventThread, recordingRect);
                break;
            case AccessibilityHelper.WinEvent.EVENT_SYSTEM_DIALOGEND:
                DialogClosed?.Invoke(markerid, index, winEvent, hWnd, idObject, idChild, dwEventThread, recordingRect);
                break;
            case AccessibilityHelper.WinEvent.EVENT_OBJECT_SHOW:
                TooltipOpened?.Invoke(markerid, index, winEvent, hWnd, idObject, idChild, dwEventThread, recordingRect);
                break;
            case AccessibilityHelper.WinEvent.EVENT_OBJECT_LOCATIONCHANGE:
                CaretChanged?.Invoke(markerid, index, winEvent, hWnd, idObject, idChild, dwEventThread, recordingRect);
                break;
            case AccessibilityHelper.WinEvent.EVENT_OBJECT_FOCUS:
                ThreadPool.QueueUserWorkItem(_ => FocusChanged?.Invoke(new WindowRawInputEvent(InputEvents.Interfaces.InputEventType.FocusSet, index, hWnd, idObject, idChild, markerid, recordingRect)));
                break;
        }
    }

    private static bool IsTooltip(nint hWnd)
    {
        var className = new System.Text.StringBuilder(64);
        return user32.GetClassName(hWnd, className, className.Capacity) > 0 && className.ToString() == "tooltips_class32";
    }

    protected override void DisposeManagedResources()
    {
        EndMonitoring();
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MSLLHOOKSTRUCT
    {
        public int x;
        public int y;
        public int mouseData;
        public int flags;
        public int time;
        public nint dwExtraInfo;
    }

    private delegate void WinEventProc(nint hWinEventHook, uint eventType, nint hWnd, int idObject, int idChild, int dwEventThread, uint dwmsEventTime);

    [DllImport("user32.dll")]
    private static extern nint SetWinEventHook(uint eventMin, uint eventMax, nint hmodWinEventProc, WinEventProc lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

    [DllImport("user32.dll")]
    private static extern bool UnhookWinEvent(nint hWinEventHook);
}
