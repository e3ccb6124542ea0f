namespace Zaldaren.Capture.InputEvents.Helper;

/// <summary>
/// Accessibility (WinEvent) values the capture hooks hand to their handlers.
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
}
