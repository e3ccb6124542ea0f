#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews {

    /// <summary>
    /// GenericIssueDetailsView: the generated half of GenericIssueDetailsView.xaml (its named elements).
    /// </summary>
    public partial class GenericIssueDetailsView : System.Windows.Controls.UserControl {

        internal System.Windows.Controls.Border DetailsViewBorder;

        internal System.Windows.Controls.Separator DetailsTopSeparator;

        internal System.Windows.Controls.ScrollViewer DetailScrollViewer;

        internal System.Windows.Controls.TextBlock BulkOperationItemsComplete;

        internal Zaldaren.Wpf.Controls.MarkdownTextBlock SolutionText;

        internal System.Windows.Controls.Image FixItScreenshot;

        internal System.Windows.Controls.Image ThumbnailImage;

        internal System.Windows.Controls.Separator DetailsBottomSeparator;

        internal System.Windows.Controls.Grid DetailsFooterGrid;

        internal Zaldaren.Design.AccessibilityChecker.View.UserControls.IgnoreRestoreButton IgnoreRestoreButton;

        internal System.Windows.Controls.Button BulkFixButton;

        internal System.Windows.Controls.Button ReviewInstancesButton;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuesubviews/genericissuedetailsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
