#pragma warning disable 1591

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker {

    /// <summary>
    /// FloatingColorPickerDialog: the fields and loading that the markup compiler would generate from FloatingColorPickerDialog.xaml.
    /// </summary>
    partial class FloatingColorPickerDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Grid ColorPickerHost;

        internal Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker.ModernColorPickerControl ColorPickerControl;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/ribbon/popups/moderncolorpicker/floatingcolorpickerdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ColorPickerHost = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.ColorPickerControl = ((Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker.ModernColorPickerControl)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
