#pragma warning disable 1591

namespace Zaldaren.Design.UI.ProductFeedback {

    /// <summary>
    /// ProductFeedbackDialog: the generated half of productfeedbackdialog.xaml (its named elements).
    /// </summary>
    internal partial class ProductFeedbackDialog : Zaldaren.Wpf.View.DialogWindow {

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/productfeedback/productfeedbackdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
