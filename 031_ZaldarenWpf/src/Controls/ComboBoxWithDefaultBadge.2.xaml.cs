#pragma warning disable 1591

namespace Zaldaren.Wpf.Controls {

    /// <summary>
    /// ComboBoxWithDefaultBadge: the loading that the markup compiler would generate from ComboBoxWithDefaultBadge.xaml.
    /// </summary>
    public partial class ComboBoxWithDefaultBadge : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder InnerComboBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/controls/comboboxwithdefaultbadge.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.InnerComboBox = (global::Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder)this.FindName("InnerComboBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
