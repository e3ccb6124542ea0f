namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The kind of a recorded input event; the step slides are made from these.
/// </summary>
public enum InputEventType
{
    None = 0,
    MouseMove,
    LeftMouseDown,
    MiddleMouseDown,
    RightMouseDown,
    OtherMouseDown,
    LeftMouseUp,
    MiddleMouseUp,
    RightMouseUp,
    OtherMouseUp,
    MouseWheel,
    MouseDown,
    MouseUp,
    MouseHold,
    MouseRightDown,
    MouseRightUp,
    MouseRightHold,
    KeyDown,
    KeyUp,
    CaretMoved,
    FocusSet,
    TooltipOpened,
    ToolTipStart,
    WindowPanelOpened,
    WindowActivateEnd,
    SystemForegroundEvent,
    DocumentLoaded,
    InternetExplorerPageLoadComplete,
    ScreenSaverStart,
    Screenshot,
    Unknown
}
