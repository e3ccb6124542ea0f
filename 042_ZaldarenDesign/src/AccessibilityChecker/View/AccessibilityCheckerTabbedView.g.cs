#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View {

    /// <summary>
    /// AccessibilityCheckerTabbedView: the generated half of AccessibilityCheckerTabbedView.xaml (its named elements).
    /// </summary>
    public partial class AccessibilityCheckerTabbedView {

        internal System.Windows.Controls.CheckBox CheckBoxShowHidden;

        internal System.Windows.Controls.Label LabelShowHidden;

        internal Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueListView AccessibilityIssueListView;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilitycheckertabbedview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
