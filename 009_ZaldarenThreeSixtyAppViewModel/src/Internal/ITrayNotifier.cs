/*
 * Shows tray notifications. Callers may override notification preferences, attach a click handler
 * and pick a Windows Forms tooltip icon, which is Info by default.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface ITrayNotifier
    {
        void Show(string text, bool overrideNotificationPreferences = false);
        void Show(string title, string text, bool overrideNotificationPreferences = false,
            Action clickHandler = null, ToolTipIcon toolTipIcon = ToolTipIcon.Info);
    }
}
