#pragma warning disable 1591

namespace Zaldaren.Wpf.View.ImageComparison {

    /// <summary>
    /// ImageComparisonWindow: the loading that the markup compiler would generate from ImageComparisonWindow.xaml.
    /// </summary>
    public sealed partial class ImageComparisonWindow : System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.Wpf.View.ImageComparison.ImageComparisonControl Comparison;
        internal global::System.Windows.Controls.StackPanel BeforeChoicesPanel;
        internal global::System.Windows.Controls.TextBlock CompareWithLabel;
        internal global::System.Windows.Controls.ListBox BeforeChoices;
        internal global::Zaldaren.Wpf.View.TextPopupButton DetailsButton;
        internal global::System.Windows.Controls.StackPanel ActionButtons;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/imagecomparison/imagecomparisonwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.Comparison = (global::Zaldaren.Wpf.View.ImageComparison.ImageComparisonControl)this.FindName("Comparison");
            this.BeforeChoicesPanel = (global::System.Windows.Controls.StackPanel)this.FindName("BeforeChoicesPanel");
            this.CompareWithLabel = (global::System.Windows.Controls.TextBlock)this.FindName("CompareWithLabel");
            this.BeforeChoices = (global::System.Windows.Controls.ListBox)this.FindName("BeforeChoices");
            this.DetailsButton = (global::Zaldaren.Wpf.View.TextPopupButton)this.FindName("DetailsButton");
            this.ActionButtons = (global::System.Windows.Controls.StackPanel)this.FindName("ActionButtons");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
