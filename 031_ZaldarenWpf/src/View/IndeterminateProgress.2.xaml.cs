#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// IndeterminateProgress: the loading that the markup compiler would generate from IndeterminateProgress.xaml (the markup is not here).
    /// </summary>
    public sealed partial class IndeterminateProgress : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock messageTextBlock;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/indeterminateprogress.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.messageTextBlock = (System.Windows.Controls.TextBlock)this.FindName("messageTextBlock");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
