#pragma warning disable 1591

namespace Zaldaren.Design.TextStyles.UI {

    /// <summary>
    /// HyperlinkPropertiesControl: the fields and loading that the markup compiler would generate from HyperlinkPropertiesControl.xaml.
    /// </summary>
    partial class HyperlinkPropertiesControl : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Label LabelTextDecoration;

        internal System.Windows.Controls.ComboBox DecorationComboBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/textstyles/ui/hyperlinkpropertiescontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LabelTextDecoration = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.DecorationComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
