#pragma warning disable 1591

namespace Zaldaren.Design.BulkOperation.View {

    /// <summary>
    /// BulkOperationValidationsDialog: the loading that the markup compiler would generate from
    /// BulkOperationValidationsDialog.xaml (no named elements; everything is bound to the view model).
    /// </summary>
    partial class BulkOperationValidationsDialog : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/bulkoperation/view/bulkoperationvalidationsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
