/*
 * Main bootstrapper window, with one constructor per edition of the main view model. Each
 * constructor subscribes to its edition's close event for TopLevelView.Main and binds the view
 * model. It picks the background image once loaded, vetoes closing while the title bar's close
 * command cannot run, and calls the view model's Close after the window closes. The WiX v5
 * constructor also tracks the content page so that install and uninstall warnings appear as modal
 * windows owned by this one.
 */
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
            // Prism delivers the event on the UI thread, holds this subscriber weakly, and lets
            // only events aimed at the main view through. Close events for other views leave this
            // window open.
            Events.Aggregator.GetEvent<CloseEvent>()
                      .Subscribe(value => Close(), ThreadOption.UIThread, false, topLevelView => topLevelView == TopLevelView.Main);
            DataContext = mainViewModel;
            // Image selection waits for Loaded and receives a DPI calculator built over this
            // window.
            Loaded += (sender, args) => mainViewModel.Theme.BackgroundImage.SelectImage(new SystemDpiCalculator(this));
            // Any close, including one triggered by the close event, is cancelled while the title
            // bar's close command reports that it cannot execute.
            Closing += (sender, args) => args.Cancel = !mainViewModel.TitleBar.CloseButtonCommand.CanExecute(null);
            Closed += (sender, args) => mainViewModel.Close();
        }

        /// <summary>
        /// The same window over the WiX v5 edition's main view model, which closes it through its
        /// own close event.
        /// </summary>
        public MainView(ElbeLia.Bootstrapper.Application.ViewModels.IMainViewModel mainViewModel)
        {
            InitializeComponent();
            ElbeLia.Bootstrapper.Application.ViewModels.Events.Aggregator.GetEvent<ElbeLia.Bootstrapper.Application.ViewModels.CloseEvent>()
                      .Subscribe(value => Close(), ThreadOption.UIThread, false, topLevelView => topLevelView == ElbeLia.Bootstrapper.Application.Views.TopLevelView.Main);
            DataContext = mainViewModel;
            Loaded += (sender, args) => mainViewModel.Theme.BackgroundImage.SelectImage(new SystemDpiCalculator(this));
            Closing += (sender, args) => args.Cancel = !mainViewModel.TitleBar.CloseButtonCommand.CanExecute(null);
            Closed += (sender, args) => mainViewModel.Close();
            // Its install and uninstall pages (templates here) warn of a running program: each new
            // page, and the one detection has already shown, is followed.
            FollowWarnings(mainViewModel.ContentViewModel);
            ((System.ComponentModel.INotifyPropertyChanged)mainViewModel).PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(mainViewModel.ContentViewModel))
                {
                    FollowWarnings(mainViewModel.ContentViewModel);
                }
            };
        }

        /// <summary>
        /// Only install and uninstall pages raise warnings here; any other page, or null, falls
        /// through the switch untouched.
        /// </summary>
        private void FollowWarnings(ElbeLia.Bootstrapper.Application.ViewModels.IViewModelBase page)
        {
            switch (page)
            {
                case ElbeLia.Bootstrapper.Application.ViewModels.InstallViewModel install:
                    install.OnShowWarning += (sender, args) => ShowWarning(args.WarningMessage);
                    break;
                case ElbeLia.Bootstrapper.Application.ViewModels.UninstallViewModel uninstall:
                    uninstall.OnShowWarning += (sender, args) => ShowWarning(args.WarningMessage);
                    break;
            }
        }

        /// <summary>
        /// As the WiX v3 edition's install page shows its warning: a modal message over this window.
        /// </summary>
        private void ShowWarning(string warningMessage)
        {
            // The message window's close command sends TopLevelView.Message through this
            // namespace's aggregator, not the ElbeLia one.
            var messageWindow = new MessageWindow(warningMessage) { Owner = this };
            messageWindow.TitleBar.DataContext = new TitleBarViewModel(Visibility.Visible, new CloseCommand(Events.Aggregator, TopLevelView.Message));
            messageWindow.ShowDialog();
        }
    }
}
