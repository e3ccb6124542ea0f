using Zaldaren.Capture.InputEvents.Helper;
using System.Drawing;
using System;

namespace Zaldaren.Capture.WindowsHooks;

/// <summary>
/// The kind of window change seen by the hook.
/// </summary>
public enum WindowInformationEventType
{
    WindowToForeground,
    DialogOpen,
    DialogClose,
    Tooltip
}

/// <summary>
/// Represents the method that will handle an ObjectCreated event. 
/// </summary>
public delegate void WinEventHandler(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd,
    int idObject, int idChild, int dwEventThread, Rectangle recordingRect);

/// <summary>
/// Represents the method that will handle an ForegroundChanged event. 
/// </summary>
public delegate void WinForegroundEventHandler(int markerid, int index, AccessibilityHelper.WinEvent eventCode, IntPtr hWnd,
    int idObject, int idChild, int dwEventThread, bool moveWindowToRecordingArea, Rectangle recordingRect);
