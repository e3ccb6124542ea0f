#pragma warning disable 1591

namespace Zaldaren.Design.ClosedCaptions.Export {

    /// <summary>
    /// BulkExportClosedCaptionsSuccessDialog: the fields and loading that the markup compiler would generate from BulkExportClosedCaptionsSuccessDialog.xaml.
    /// </summary>
    partial class BulkExportClosedCaptionsSuccessDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Button okButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/closedcaptions/export/bulkexportclosedcaptionssuccessdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.okButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
