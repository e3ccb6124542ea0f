#pragma warning disable 1591

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker {

    /// <summary>
    /// CustomPaletteDialog: the fields and loading that the markup compiler would generate from CustomPaletteDialog.xaml.
    /// </summary>
    partial class CustomPaletteDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBox PaletteNameTextBox;

        internal System.Windows.Controls.Label PaletteNameError;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/ribbon/popups/moderncolorpicker/custompalettedialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.PaletteNameTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 2:
            this.PaletteNameError = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
