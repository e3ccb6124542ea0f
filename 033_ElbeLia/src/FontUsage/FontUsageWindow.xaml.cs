using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.VisualStudio.Threading;
using Zaldaren;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// The find-and-replace-fonts dialog. It loads the project's font usages once shown; Tab and
    /// Shift+Tab cycle through its controls (FontUsageKeyboardNavigator).
    /// </summary>
    public partial class FontUsageWindow : Window
    {
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly CancellationTokenSource closing = new CancellationTokenSource();

        internal FontUsageWindow(FontUsageViewModel viewModel, JoinableTaskFactory joinableTaskFactory)
        {
            this.joinableTaskFactory = joinableTaskFactory;
            InitializeComponent();
            DataContext = viewModel;
            Loaded += (_, _) => joinableTaskFactory.RunAsync(() => viewModel.LoadAsync(forceRefresh: false, closing.Token)).Forget();
            Closed += (_, _) => closing.Cancel();
            PreviewKeyDown += OnPreviewKeyDown;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            FontUsageKeyboardNavigator.HandleTabKey(this, joinableTaskFactory, e);
        }
    }
}
