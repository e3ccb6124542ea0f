#pragma warning disable 1591

namespace Zaldaren.Wpf.Feedback {

    /// <summary>
    /// FeedbackDialog: the loading that the markup compiler would generate from FeedbackDialog.xaml.
    /// </summary>
    public sealed partial class FeedbackDialog : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.StackPanel OptionsPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/feedback/feedbackdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.OptionsPanel = (global::System.Windows.Controls.StackPanel)this.FindName("OptionsPanel");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
