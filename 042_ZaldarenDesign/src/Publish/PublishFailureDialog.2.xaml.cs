#pragma warning disable 1591

namespace Zaldaren.Design.Publish {

    /// <summary>
    /// PublishFailureDialog: the fields and loading that the markup compiler would generate from PublishFailureDialog.xaml.
    /// </summary>
    partial class PublishFailureDialog : System.Windows.Markup.IComponentConnector {

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/publish/publishfailuredialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
