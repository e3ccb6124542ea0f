/*
 * Maps a hotkey window message to a recording action by comparing its key and modifiers with the
 * configured stop, pause and screenshot shortcuts. The low word of LParam holds the modifier flags
 * and the high word the key code; the checks run in that order and the first match wins.
 */
using Zaldaren.Capture.Forms.ScreenRegion;
using Zaldaren.Capture.Settings;
using Zaldaren.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zaldaren.Capture.InputEvents.Helper
{
    public static class CaptureMessageHelper
    {
        /// <summary>
        /// Process the hotkey
        /// </summary>
        public static bool ProcessHotKey(IKeyboardShortcutSettings keyboardSettings, ScreenRecording recordScreen, Message m)
        {
            Keys modifiers = user32.GetModifier(gdi32.LoWord(m.LParam));
            Keys key = (Keys)gdi32.HiWord(m.LParam);

            // Returning true tells the caller the message was handled; any unmatched combination
            // returns false.
            if (keyboardSettings.StopHotkey == key &&
                 keyboardSettings.StopModifiers == modifiers)
            {
                recordScreen.Finish();
                return true;
            }
            else if (keyboardSettings.PauseHotkey == key &&
                      keyboardSettings.PauseModifiers == modifiers)
            {
                recordScreen.PlayPauseRecording();
                return true;
            }
            else if (keyboardSettings.ScreenshotHotkey == key &&
                      keyboardSettings.ScreenshotModifiers == modifiers)
            {
                recordScreen.TakeScreenshot();
                return true;
            }
            else
                return false;
        }
    }
}
