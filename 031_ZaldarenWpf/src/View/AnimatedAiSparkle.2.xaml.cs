#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// AnimatedAiSparkle: the loading that the markup compiler would generate from AnimatedAiSparkle.xaml.
    /// </summary>
    public partial class AnimatedAiSparkle : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Shapes.Path LargeSparkle;
        internal global::System.Windows.Media.ScaleTransform LargeTransform;
        internal global::System.Windows.Shapes.Path SmallTopSparkle;
        internal global::System.Windows.Media.ScaleTransform SmallTopTransform;
        internal global::System.Windows.Shapes.Path SmallBottomSparkle;
        internal global::System.Windows.Media.ScaleTransform SmallBottomTransform;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/animatedaisparkle.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.LargeSparkle = (global::System.Windows.Shapes.Path)this.FindName("LargeSparkle");
            this.LargeTransform = (global::System.Windows.Media.ScaleTransform)this.FindName("LargeTransform");
            this.SmallTopSparkle = (global::System.Windows.Shapes.Path)this.FindName("SmallTopSparkle");
            this.SmallTopTransform = (global::System.Windows.Media.ScaleTransform)this.FindName("SmallTopTransform");
            this.SmallBottomSparkle = (global::System.Windows.Shapes.Path)this.FindName("SmallBottomSparkle");
            this.SmallBottomTransform = (global::System.Windows.Media.ScaleTransform)this.FindName("SmallBottomTransform");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
