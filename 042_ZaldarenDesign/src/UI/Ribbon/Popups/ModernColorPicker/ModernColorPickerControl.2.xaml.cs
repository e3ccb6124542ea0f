#pragma warning disable 1591

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker {

    /// <summary>
    /// ModernColorPickerControl: the fields and loading that the markup compiler would generate from ModernColorPickerControl.xaml.
    /// </summary>
    partial class ModernColorPickerControl : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Image SaturationBrightnessImage;

        internal System.Windows.Controls.Canvas SpectrumCanvas;

        internal System.Windows.Controls.Canvas OpacityCanvas;

        internal System.Windows.Controls.Grid ColorInput;

        internal System.Windows.Controls.ComboBox FormatCombo;

        internal System.Windows.Controls.Grid HexInput;

        internal System.Windows.Controls.TextBox HexColorTextBox;

        internal System.Windows.Controls.StackPanel RgbInput;

        internal System.Windows.Controls.StackPanel HslInput;

        internal System.Windows.Controls.Grid Palettes;

        internal System.Windows.Controls.ComboBox PaletteCombo;

        internal System.Windows.Controls.Grid ColorPaletteGrid;

        internal System.Windows.Controls.Menu ColorPaletteMenu;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/ribbon/popups/moderncolorpicker/moderncolorpickercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SaturationBrightnessImage = ((System.Windows.Controls.Image)(target));
            return;
            case 2:
            this.SpectrumCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 3:
            this.OpacityCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 4:
            this.ColorInput = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.FormatCombo = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.HexInput = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.HexColorTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 8:
            this.RgbInput = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 9:
            this.HslInput = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 10:
            this.Palettes = ((System.Windows.Controls.Grid)(target));
            return;
            case 11:
            this.PaletteCombo = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 12:
            this.ColorPaletteGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            this.ColorPaletteMenu = ((System.Windows.Controls.Menu)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
