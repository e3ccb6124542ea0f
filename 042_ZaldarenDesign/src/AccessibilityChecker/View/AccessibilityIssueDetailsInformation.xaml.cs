/*
 * Code-behind for a user control that only loads its XAML content through InitializeComponent and
 * adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View
{
    /// <summary>
    /// Interaction logic for AccessibilityIssueDetailsInformation.xaml
    /// </summary>
    public partial class AccessibilityIssueDetailsInformation : System.Windows.Controls.UserControl
    {
        public AccessibilityIssueDetailsInformation()
        {
            InitializeComponent();
        }
    }
}
