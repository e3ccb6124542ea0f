#pragma warning disable 1591

namespace Zaldaren.Design.ClosedCaptions.Export {

    /// <summary>
    /// BulkExportClosedCaptionsDialog: the fields and loading that the markup compiler would generate from BulkExportClosedCaptionsDialog.xaml.
    /// </summary>
    partial class BulkExportClosedCaptionsDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock outputOptionsStatusTextBlock;

        internal System.Windows.Controls.Label formatLabel;

        internal System.Windows.Controls.ComboBox formatComboBox;

        internal System.Windows.Controls.Label outputLabel;

        internal System.Windows.Controls.ComboBox outputComboBox;

        internal System.Windows.Controls.Label destinationLabel;

        internal System.Windows.Controls.TextBox destinationTextBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/closedcaptions/export/bulkexportclosedcaptionsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.outputOptionsStatusTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 2:
            this.formatLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.formatComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 4:
            this.outputLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.outputComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.destinationLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.destinationTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
