/*
 * Publish-dialog header for accessibility issues. It creates a view model that acts as the data
 * context and forwards publishing state to it. The header shows only while that view model counts
 * at least one issue.
 */
using Zaldaren.Design.AccessibilityChecker.ViewModel;
using System.Drawing;
using System.Windows;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.AccessibilityChecker.View;

public partial class AccessibilityIssuesPublishHeaderControl : PublishHeaderControl
{
    private readonly AccessibilityIssuesPublishHeaderControlViewModel viewModel;

    public AccessibilityIssuesPublishHeaderControl()
    {
        InitializeComponent();
        // The view model is handed the base class's close and hide notifiers as callbacks.
        viewModel = new AccessibilityIssuesPublishHeaderControlViewModel(NotifyCloseRequested, NotifyHideRequested);
        DataContext = viewModel;
    }

    public override bool ShouldShow => viewModel.IssueCount > 0;

    public override int DesiredHeight => 70;

    public override Color BackgroundColor => ColorTranslator.FromHtml("#FFFAF0");

    public override void NotifyPublishClosed() => viewModel.NotifyPublishClosed();

    public override void NotifyPublishingChanged(bool isPublishing)
    {
        viewModel.IsPublishing = isPublishing;
    }
}
