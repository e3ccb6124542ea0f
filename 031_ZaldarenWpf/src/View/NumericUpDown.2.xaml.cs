#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// NumericUpDown: the loading that the markup compiler would generate from NumericUpDown.xaml (the markup is not here).
    /// </summary>
    public sealed partial class NumericUpDown : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBox TextBox;
        internal System.Windows.Controls.TextBlock PostFixTextBlock;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/numericupdown.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.TextBox = (System.Windows.Controls.TextBox)this.FindName("TextBox");
            this.PostFixTextBlock = (System.Windows.Controls.TextBlock)this.FindName("PostFixTextBlock");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
