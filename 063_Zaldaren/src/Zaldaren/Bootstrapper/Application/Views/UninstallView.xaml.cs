using System.Windows;
using Zaldaren.Bootstrapper.Application.ViewModels;

namespace Zaldaren.Bootstrapper.Application.Views
{
    internal sealed partial class UninstallView
    {
        public UninstallView()
        {
            InitializeComponent();
            // As the install view: its page's running-program warning is a modal message over the window.
            Loaded += (loadedEventSender, loadedEventargs) =>
                ((UninstallViewModel)DataContext).OnShowWarning += (warningEventSender, warningEventArgs) =>
                {
                    var messageWindow = new MessageWindow(warningEventArgs.WarningMessage);
                    messageWindow.Owner = Window.GetWindow(this);
                    messageWindow.TitleBar.DataContext = new TitleBarViewModel(Visibility.Visible, new CloseCommand(Events.Aggregator, TopLevelView.Message));
                    messageWindow.ShowDialog();
                };
        }
    }
}
