#pragma warning disable 1591

namespace Zaldaren.Wpf.View.ImageComparison {

    /// <summary>
    /// ImageComparisonControl: the loading that the markup compiler would generate from imagecomparisoncontrol.xaml.
    /// </summary>
    public sealed partial class ImageComparisonControl : System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Grid Viewport;
        internal global::System.Windows.Shapes.Rectangle BeforeBacking;
        internal global::System.Windows.Controls.Image BeforeImageElement;
        internal global::System.Windows.Controls.Canvas AfterLayer;
        internal global::System.Windows.Shapes.Rectangle AfterBacking;
        internal global::System.Windows.Controls.Image AfterImageElement;
        internal global::Zaldaren.Wpf.View.ImageComparison.ImageComparisonDivider Divider;
        internal global::System.Windows.Controls.Button ZoomOutButton;
        internal global::System.Windows.Controls.TextBlock ZoomText;
        internal global::System.Windows.Controls.Button ZoomInButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/imagecomparison/imagecomparisoncontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.Viewport = (global::System.Windows.Controls.Grid)this.FindName("Viewport");
            this.BeforeBacking = (global::System.Windows.Shapes.Rectangle)this.FindName("BeforeBacking");
            this.BeforeImageElement = (global::System.Windows.Controls.Image)this.FindName("BeforeImageElement");
            this.AfterLayer = (global::System.Windows.Controls.Canvas)this.FindName("AfterLayer");
            this.AfterBacking = (global::System.Windows.Shapes.Rectangle)this.FindName("AfterBacking");
            this.AfterImageElement = (global::System.Windows.Controls.Image)this.FindName("AfterImageElement");
            this.Divider = (global::Zaldaren.Wpf.View.ImageComparison.ImageComparisonDivider)this.FindName("Divider");
            this.ZoomOutButton = (global::System.Windows.Controls.Button)this.FindName("ZoomOutButton");
            this.ZoomText = (global::System.Windows.Controls.TextBlock)this.FindName("ZoomText");
            this.ZoomInButton = (global::System.Windows.Controls.Button)this.FindName("ZoomInButton");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
