/*
 * Publish header shown only while its view model counts at least one accessibility issue, at a
 * fixed 70-unit height on a light background, with the view model built in the constructor and
 * bound as data context.
 */
using System.Drawing;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.ErrorList.View
{
    public partial class AccessibilityIssuesPublishHeaderControl : PublishHeaderControl
    {
        private readonly AccessibilityIssuesPublishHeaderControlViewModel viewModel;

        public override bool ShouldShow => viewModel.IssueCount > 0;
        public override int DesiredHeight => 70;
        public override Color BackgroundColor => ColorTranslator.FromHtml("#FFFAF0");

        public AccessibilityIssuesPublishHeaderControl()
        {
            InitializeComponent();
            // The base class's close and hide notifiers are handed over so the view model itself
            // can dismiss the header.
            viewModel = new AccessibilityIssuesPublishHeaderControlViewModel(NotifyCloseRequested, NotifyHideRequested);
            DataContext = viewModel;
        }

        public override void NotifyPublishClosed()
        {
            viewModel.NotifyPublishClosed();
        }
    }
}
