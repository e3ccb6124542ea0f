/*
 * Creates link message box windows, passing in the dispatcher. When the caller gives no owner
 * window, it uses the application's current main window.
 */
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.Wpf.View;
using Zaldaren.Doubles.Windows;

namespace Zaldaren.Wpf
{
    internal sealed class DialogFactory : IDialogFactory
    {
        private readonly IApplication application;
        private readonly IDispatcher dispatcher;

        public DialogFactory(IApplication application, IDispatcher dispatcher)
        {
            this.application = application;
            this.dispatcher = dispatcher;
        }

        public IDialog CreateLinkMessageBox(string title, string text, LinkMessageBoxButtons buttons, MessageBoxImage image, System.Windows.Window owner = null)
        {
            // If both the owner argument and MainWindow are null, the window is created with a
            // null owner.
            var result = new LinkMessageBoxWindow(title, text, buttons, image, dispatcher, owner ?? application.MainWindow);
            return result;
        }
    }
}
