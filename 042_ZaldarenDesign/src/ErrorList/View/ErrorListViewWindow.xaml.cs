using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using Zaldaren.Design.ErrorList.ViewModel;
using Newtonsoft.Json;

namespace Zaldaren.Design.ErrorList.View
{
    /// <summary>
    /// The translation error list: the layout issues of a multi-language project, in a window owned
    /// by the main window. Its filters are kept in the workspace between sessions; closing asks about
    /// chosen but unapplied actions first.
    /// </summary>
    public partial class ErrorListViewWindow : Window
    {
        private readonly ErrorListViewModel viewModel;

        public ErrorListViewWindow()
        {
            InitializeComponent();
            Title = Properties.Resources.ErrorList;

            viewModel = new ErrorListViewModel(Dispatcher);
            // Null when nothing was saved; the view model then keeps its defaults.
            var state = JsonConvert.DeserializeObject<ErrorListViewModelState>(Workspace.ErrorListState);
            if (state != null)
            {
                viewModel.LoadState(state);
            }

            DataContext = viewModel;
            Closing += OnClosing;
            Closed += OnClosed;
        }

        /// <summary>
        /// Shows the window over the given owner; the first show loads the issues. With
        /// defaultToProjectWide the list covers the whole project.
        /// </summary>
        public void Show(IntPtr ownerHandle, bool defaultToProjectWide)
        {
            if (defaultToProjectWide)
            {
                viewModel.ScopeIndex = (int)ErrorListScope.Project;
            }

            if (IsVisible)
            {
                Activate();
                return;
            }

            new WindowInteropHelper(this).Owner = ownerHandle;
            Show();
            viewModel.LoadIssues();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = !viewModel.CanClose();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Workspace.ErrorListState = JsonConvert.SerializeObject(viewModel.SaveState());
            viewModel.Dispose();
        }
    }
}
