/*
 * Code-behind for the title issue details view, which only builds its XAML-defined content in the
 * constructor.
 */
using System.Windows.Controls;
using Zaldaren.Design.AccessibilityChecker.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

/// <summary>
/// Interaction logic for TitleIssueDetailsView.xaml
/// </summary>
public partial class TitleIssueDetailsView
{
    public TitleIssueDetailsView()
    {
        InitializeComponent();
    }
}
