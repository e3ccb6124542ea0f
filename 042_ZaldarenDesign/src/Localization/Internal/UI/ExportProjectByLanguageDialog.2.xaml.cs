#pragma warning disable 1591

namespace Zaldaren.Design.Localization.Internal.UI {

    /// <summary>
    /// ExportProjectByLanguageDialog: the fields and loading that the markup compiler would generate from ExportProjectByLanguageDialog.xaml.
    /// </summary>
    partial class ExportProjectByLanguageDialog : System.Windows.Markup.IComponentConnector {

        internal System.Windows.FrameworkElement LearnMoreLabel;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/localization/internal/ui/exportprojectbylanguagedialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LearnMoreLabel = ((System.Windows.FrameworkElement)(target));
            return;
            case 2:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
