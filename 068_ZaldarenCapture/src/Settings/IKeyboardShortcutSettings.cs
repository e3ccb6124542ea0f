/*
 * Stop, pause and screenshot shortcuts, each stored as a Windows Forms Keys key plus a separate
 * Keys modifier value.
 */
using System.Windows.Forms;

namespace Zaldaren.Capture.Settings;

public interface IKeyboardShortcutSettings
{
    Keys StopHotkey { get; set; }
    Keys StopModifiers { get; set; }
    Keys PauseHotkey { get; set; }
    Keys PauseModifiers { get; set; }
    Keys ScreenshotHotkey { get; set; }
    Keys ScreenshotModifiers { get; set; }
}
