#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// QueuedProgressBar: the loading that the markup compiler would generate from QueuedProgressBar.xaml.
    /// </summary>
    public sealed partial class QueuedProgressBar : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Border AnimatedProgressBar;
        internal global::System.Windows.Media.Animation.BeginStoryboard StartProgressBarAnimation;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/queuedprogressbar.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.AnimatedProgressBar = (global::System.Windows.Controls.Border)this.FindName("AnimatedProgressBar");
            this.StartProgressBarAnimation = (global::System.Windows.Media.Animation.BeginStoryboard)this.FindName("StartProgressBarAnimation");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
