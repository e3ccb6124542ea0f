using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View
{
    /// <summary>
    /// Interaction logic for AccessibilityIssueDetailsView.xaml
    /// </summary>
    public partial class AccessibilityIssueDetailsView : System.Windows.Controls.UserControl
    {
        public AccessibilityIssueDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the keyboard focus to the issue details view so that keyboard shortcuts can be processed.
        /// </summary>
        public void SetFocus()
        {
            // Focus goes to the focusable details grid, not to the control itself, so its key
            // bindings receive input.
            System.Windows.Input.Keyboard.Focus(SelectedDetailsGrid);
        }
    }
}
