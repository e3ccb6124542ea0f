#pragma warning disable 1591

namespace Zaldaren.Design.Publish {

    /// <summary>
    /// LrsActorJavaScriptEditorDialog: the fields and loading that the markup compiler would generate from LrsActorJavaScriptEditorDialog.xaml.
    /// </summary>
    partial class LrsActorJavaScriptEditorDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Primitives.ToggleButton ConvertButton;

        internal System.Windows.Controls.Primitives.Popup ConvertPopup;

        internal System.Windows.Controls.Button StaticMailboxButton;

        internal System.Windows.Controls.Button StaticAccountButton;

        internal System.Windows.Controls.Button RandomAccountButton;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/publish/lrsactorjavascripteditordialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ConvertButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 2:
            this.ConvertPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 3:
            this.StaticMailboxButton = ((System.Windows.Controls.Button)(target));
            return;
            case 4:
            this.StaticAccountButton = ((System.Windows.Controls.Button)(target));
            return;
            case 5:
            this.RandomAccountButton = ((System.Windows.Controls.Button)(target));
            return;
            case 6:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
