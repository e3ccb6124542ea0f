#pragma warning disable 1591

namespace Zaldaren.Design.AccessibilityChecker.View {

    /// <summary>
    /// AccessibilityIssueDetailsInformation: the generated half of AccessibilityIssueDetailsInformation.xaml (its named elements).
    /// </summary>
    public partial class AccessibilityIssueDetailsInformation {

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/accessibilitychecker/view/accessibilityissuedetailsinformation.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
