/*
 * Code-behind that only loads the XAML markup of the issue summary view.
 */
namespace Zaldaren.Design.AccessibilityChecker.View;

using System.Windows.Controls;

public partial class AccessibilityIssueSummaryView : UserControl
{
    public AccessibilityIssueSummaryView()
    {
        InitializeComponent();
    }
}
