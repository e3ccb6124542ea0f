/*
 * Hosts the accessibility issue list as a tab that can collapse or float, forwarding those state
 * changes, saving settings and selection requests to the view model it takes as its data context.
 * Settings are persisted as JSON in Workspace.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.View
{
    /// <summary>
    /// Interaction logic for AccessibilityCheckerTabbedView.xaml
    /// </summary>
    public partial class AccessibilityCheckerTabbedView : System.Windows.Controls.UserControl, IAccessibilityIssueListView, IFloatableTabPageControl
    {
        private readonly AccessibilityIssueListViewModel viewModel;

        public AccessibilityCheckerTabbedView(AccessibilityIssueListViewModel accessibilityIssueListViewModel)
        {
            InitializeComponent();

            viewModel = accessibilityIssueListViewModel;

            this.DataContext = viewModel;
        }

        public void NotifyCollapsedChanged(bool collapsed)
        {
            viewModel.NotifyCollapsedChanged(collapsed);
        }

        public void NotifyFloatingChanged(bool floating)
        {
            viewModel.NotifyFloatingChanged(floating);
        }

        public void SaveSettings()
        {
            Workspace.AccessibilityIssueListViewState = JsonConvert.SerializeObject(viewModel.SaveState());
        }

        /// <summary>
        /// Forces list mode before selecting, so group keys exist to expand. Returns false when no
        /// issue with the code is found.
        /// </summary>
        public bool SelectFirstFromGroup(IssueCode code)
        {
            viewModel.ListView = true;
            viewModel.SelectFirstIssue(code);
            if (viewModel.SelectedIssue is null)
            {
                return false;
            }
            // Expands the selected issue's group so the row is visible before ScrollToSelectedItem
            // is called.
            viewModel.GetGroupKey(viewModel.SelectedIssue).Expand();
            return true;
        }

        public void ScrollToSelectedItem()
        {
            AccessibilityIssueListView.ScrollToSelectedItem();
        }
    }
}
