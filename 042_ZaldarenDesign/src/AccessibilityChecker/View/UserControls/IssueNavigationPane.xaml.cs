/*
 * Code-behind that only loads the XAML markup of the issue navigation pane.
 */
namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

using System.Windows.Controls;

public partial class IssueNavigationPane : UserControl
{
    public IssueNavigationPane()
    {
        InitializeComponent();
    }
}
