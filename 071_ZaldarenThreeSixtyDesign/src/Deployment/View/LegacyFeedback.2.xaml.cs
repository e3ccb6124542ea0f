#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.Design.Deployment.View {

    /// <summary>
    /// LegacyFeedback: the loading that the markup compiler would generate from LegacyFeedback.xaml.
    /// </summary>
    public partial class LegacyFeedback : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock QuestionText;
        internal global::System.Windows.Controls.Label FeedbackLabel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/deployment/view/legacyfeedback.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.QuestionText = (global::System.Windows.Controls.TextBlock)this.FindName("QuestionText");
            this.FeedbackLabel = (global::System.Windows.Controls.Label)this.FindName("FeedbackLabel");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
