/*
 * Settable values mirroring many IAction properties; unlike IAction, every member has a setter and
 * ControlFont is declared non-nullable.
 */
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Enums;
using System.Drawing;
using System;

namespace ElbeLia.Capture.Actions.Interfaces;

public interface IActionCreateInfo
{
    int Index { get; set; }

    nint ForegroundWindowHandle { get; set; }

    ActionType ActionType { get; set; }

    nint WindowHandle { get; set; }

    DateTime ActionTime { get; set; }

    string Name { get; set; }

    AccessibilityHelper.Role Role { get; set; }

    int StartFrame { get; set; }

    int EndFrame { get; set; }

    Point CursorPosition { get; set; }

    IFontDescriptor ControlFont { get; set; }

    Rectangle ControlLocation { get; set; }

    Color ControlBackgroundColor { get; set; }

    /// <summary>
    /// Named RecordingRect here, whereas IAction exposes RecordingRectangle.
    /// </summary>
    Rectangle RecordingRect { get; set; }
}
