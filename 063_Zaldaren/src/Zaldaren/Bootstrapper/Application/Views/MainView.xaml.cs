using System.Windows;
using Zaldaren.Bootstrapper.Application.ViewModels;
using Microsoft.Practices.Prism.PubSubEvents;

namespace Zaldaren.Bootstrapper.Application.Views
{
    internal sealed partial class MainView : Window
    {
        public MainView(IMainViewModel mainViewModel)
        {
            InitializeComponent();
            // Only close events aimed at the main view close this window; the handler runs on the
            // UI thread and is held strongly, not weakly.
            Events.Aggregator.GetEvent<CloseEvent>()
                      .Subscribe(value => Close(), ThreadOption.UIThread, false, topLevelView => topLevelView == TopLevelView.Main);
            DataContext = mainViewModel;
            Loaded += (sender, args) => mainViewModel.Theme.BackgroundImage.SelectImage(new SystemDpiCalculator(this));
            // Closing is cancelled while the title bar close command cannot run, so the window
            // stays open during those times.
            Closing += (sender, args) => args.Cancel = !mainViewModel.TitleBar.CloseButtonCommand.CanExecute(null);
            Closed += (sender, args) => mainViewModel.Close();
        }
    }
}
