/*
 * Makes the supplied initial window the WPF application's main window and enables keyboard input
 * for it when it is shown modelessly alongside Windows Forms.
 */
using System.Windows;
using System.Windows.Forms.Integration;

namespace Zaldaren.Wpf
{
    internal sealed class ApplicationInitializer : IApplicationInitializer
    {
        private readonly IInitialWindowProvider initialWindowProvider;

        public ApplicationInitializer(IInitialWindowProvider initialWindowProvider)
        {
            this.initialWindowProvider = initialWindowProvider;
        }

        public void Initialize()
        {
            // Requires Application.Current to exist, so this must run after the WPF Application
            // has been created.
            Application.Current.MainWindow = initialWindowProvider.InitialWindow;
            ElementHost.EnableModelessKeyboardInterop(initialWindowProvider.InitialWindow);
        }
    }
}
