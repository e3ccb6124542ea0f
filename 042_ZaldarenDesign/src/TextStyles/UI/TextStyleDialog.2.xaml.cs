#pragma warning disable 1591

namespace Zaldaren.Design.TextStyles.UI {

    /// <summary>
    /// TextStyleDialog: the fields and loading that the markup compiler would generate from TextStyleDialog.xaml.
    /// </summary>
    partial class TextStyleDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Label LabelName;

        internal System.Windows.Controls.TextBox TextBoxName;

        internal System.Windows.Controls.Label LabelType;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/textstyles/ui/textstyledialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LabelName = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.TextBoxName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 3:
            this.LabelType = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
