#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View {

    /// <summary>
    /// AccessibilityIssueDetailsView: the generated half of AccessibilityIssueDetailsView.xaml (its named elements).
    /// </summary>
    public partial class AccessibilityIssueDetailsView {

        internal System.Windows.Controls.Grid NoSelectionGrid;

        internal System.Windows.Controls.Grid SelectedDetailsGrid;

        internal Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueDetailsInformation AccessibilityIssueDetailsInformation;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuedetailsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
