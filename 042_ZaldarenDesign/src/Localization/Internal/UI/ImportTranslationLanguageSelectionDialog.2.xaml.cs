#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// ImportTranslationLanguageSelectionDialog: the fields and loading that the markup compiler would generate from ImportTranslationLanguageSelectionDialog.xaml.
    /// </summary>
    partial class ImportTranslationLanguageSelectionDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Label FileNameLabel;

        internal System.Windows.Controls.Label SourceLanguageLabel;

        internal System.Windows.Controls.TextBox SourceTextBox;

        internal System.Windows.Controls.Label TargetLanguageLabel;

        internal System.Windows.Controls.TextBox TargetTextBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/importtranslationlanguageselectiondialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.FileNameLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.SourceLanguageLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.SourceTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 4:
            this.TargetLanguageLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.TargetTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
