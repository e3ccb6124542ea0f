/*
 * Holds the facts gathered when a captured action is created, such as its timing, the windows
 * involved, control appearance and cursor position. The recording rectangle is required at
 * construction, and every other value is set afterwards through the settable properties.
 */
using System;
using System.Drawing;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Enums;
using ElbeLia.Capture.Actions.Interfaces;

namespace ElbeLia.Capture.Actions.Model
{
    public sealed class ActionCreateInfo : IActionCreateInfo
    {
        public ActionCreateInfo(Rectangle recordingRect)
        {
            RecordingRect = recordingRect;
        }

        public Rectangle RecordingRect { get; set; }

        public int Index { get; set; }

        public ActionType ActionType { get; set; }

        public IntPtr ForegroundWindowHandle { get; set; }

        public IntPtr WindowHandle { get; set; }

        public DateTime ActionTime { get; set; }

        public string Name { get; set; }

        public AccessibilityHelper.Role Role { get; set; }

        public int StartFrame { get; set; }

        public int EndFrame { get; set; }

        public IFontDescriptor ControlFont { get; set; }

        public Rectangle ControlLocation { get; set; }

        public Point CursorPosition { get; set; }

        public Color ControlBackgroundColor { get; set; }
    }
}
