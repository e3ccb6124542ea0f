namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

/// <summary>
/// Interaction logic for CaptionsIssueDetailsView.xaml
/// </summary>
public partial class CaptionsIssueDetailsView
{
    public CaptionsIssueDetailsView()
    {
        // Builds the named elements from the XAML; this view has no code-behind logic.
        InitializeComponent();
    }
}
