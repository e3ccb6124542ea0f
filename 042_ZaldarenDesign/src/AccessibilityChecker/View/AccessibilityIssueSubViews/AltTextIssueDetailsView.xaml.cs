/*
 * Code-behind that only loads the XAML markup for the alt-text issue details view.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

public partial class AltTextIssueDetailsView : UserControl
{
    public AltTextIssueDetailsView()
    {
        InitializeComponent();
    }
}
