/*
 * Brings the given window forward when the user left-clicks the tray icon or clicks its balloon
 * tip, by wiring both notify icon events to IWindow.Activate in the constructor.
 */
using System.Windows.Forms;
using Zaldaren.Doubles.Windows.Forms;

namespace Zaldaren.Wpf;

/// <summary>
/// Util to handle common tasks like notify icons
/// </summary>
public abstract class NotificationArea : INotificationArea
{
    protected NotificationArea(IWindow window, INotifyIcon notifyIcon)
    {
        notifyIcon.MouseClick += (sender, args) =>
        {
            if (args.Button != MouseButtons.Left)
            {
                return;
            }
            window.Activate();
        };

        notifyIcon.BalloonTipClicked += (sender, args) =>
        {
            window.Activate();
        };
    }
}
