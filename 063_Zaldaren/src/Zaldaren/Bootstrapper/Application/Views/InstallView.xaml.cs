/*
 * Code-behind for the install page. Once the page has loaded, each warning its InstallViewModel
 * raises is shown as a modal message window. Its hyperlink opens a modal EULA window that loads
 * RTF text from an embedded resource.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;
using Zaldaren.Bootstrapper.Application.Properties;
using Zaldaren.Bootstrapper.Application.ViewModels;

namespace Zaldaren.Bootstrapper.Application.Views
{
    internal sealed partial class InstallView
    {
        public InstallView()
        {
            InitializeComponent();
            // The cast requires the DataContext to be an InstallViewModel when Loaded fires; the
            // message window is owned by whichever window hosts this view.
            Loaded += (loadedEventSender, loadedEventargs) =>
                ((InstallViewModel)DataContext).OnShowWarning += (warningEventSender, warningEventArgs) =>
                {
                    var messageWindow = new MessageWindow(warningEventArgs.WarningMessage);
                    messageWindow.Owner = Window.GetWindow(this);
                    messageWindow.TitleBar.DataContext = new TitleBarViewModel(Visibility.Visible, new CloseCommand(Events.Aggregator, TopLevelView.Message));
                    messageWindow.ShowDialog();
                };
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var eulaWindow = new EulaView
            {
                Owner = Window.GetWindow(this),
                Title = Properties.Resources.EulaTitle,
                TitleBar =
                {
                    DataContext = new TitleBarViewModel(Visibility.Visible, new CloseCommand(Events.Aggregator, TopLevelView.Eula))
                }
            };
            // The hyperlink's target URI, as text, is used as the manifest resource name, so it
            // must match a resource embedded in this assembly.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(e.Uri.ToString()))
            {
                eulaWindow.RichTextBox.Selection.Load(stream, DataFormats.Rtf);
            }
            eulaWindow.ShowDialog();
        }
    }
}
