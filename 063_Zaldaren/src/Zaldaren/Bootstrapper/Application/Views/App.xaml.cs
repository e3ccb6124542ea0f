/*
 * WPF application that gets the model and main view model from its constructor. On startup it
 * applies the theme, creates the main window, passes the window's native handle to the model and
 * shows the window.
 */
using System.Windows;
using System.Windows.Interop;

namespace Zaldaren.Bootstrapper.Application.Views
{
    using Zaldaren.Bootstrapper.Application.Models;
    using Zaldaren.Bootstrapper.Application.ViewModels;

    internal partial class App : System.Windows.Application
    {
        private readonly IModel model;
        private readonly IMainViewModel mainViewModel;

        public App(IModel model, IMainViewModel mainViewModel)
        {
            this.model = model;
            this.mainViewModel = mainViewModel;
            // Closing the main window does not end the application; it keeps running until
            // Shutdown is called.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            InitializeComponent();
        }
        #region Event Handling

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            // The theme is applied to the application resources before MainView is built.
            mainViewModel.Theme.Apply(Resources);
            MainWindow = new MainView(mainViewModel);
            // EnsureHandle creates the native window if needed, so the handle is valid even
            // before Show.
            model.SetWindowHandle(new WindowInteropHelper(MainWindow).EnsureHandle());
            MainWindow.Show();
        }

        #endregion
    }
}
