/*
 * Adds Preferences and Quit entries to the tray icon's context menu, on top of the window and icon
 * handling that the base notification area provides.
 */
using System.Windows.Forms;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.Wpf;
using Zaldaren.Doubles.Windows.Forms;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    internal sealed class NotificationArea : Zaldaren.Wpf.NotificationArea
    {
        public NotificationArea(IWindow window, INotifyIcon notifyIcon, IPreferencesPage preferencesPage, IApplicationExitCommand applicationExitCommand)
            : base(window, notifyIcon)
        {
            var preferencesMenuItem = new ToolStripMenuItem(Resources.PreferencesDotDotDot, null, (send, args) =>
            {
                window.Activate();
                preferencesPage.Show();
            });

            var quitMenuItem = new ToolStripMenuItem(Resources.Quit, null, (send, args) =>
            {
                // Hides the tray icon before the exit command runs, so no stale icon stays in the
                // tray after the app quits.
                notifyIcon.Visible = false;
                applicationExitCommand.Execute(null);
            });

            // Keeps Quit enabled only while the exit command can run. The item starts enabled and
            // is not updated until the first change event arrives.
            applicationExitCommand.CanExecuteChanged += (sender, args) => quitMenuItem.Enabled = applicationExitCommand.CanExecute(null);

            // Both entries are appended after any items the icon's menu already holds.
            notifyIcon.ContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                preferencesMenuItem,
                quitMenuItem
            });
        }
    }
}
