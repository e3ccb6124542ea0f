/*
 * Declares tray notifications: either text alone, or title and text with an optional click handler
 * and icon, both with an optional preference override.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface ITrayNotifier
    {
        void Show(string text, bool overrideNotificationPreferences = false);

        void Show(string title, string text, bool overrideNotificationPreferences = false, Action clickHandler = null, ToolTipIcon toolTipIcon = ToolTipIcon.Info);
    }
}
