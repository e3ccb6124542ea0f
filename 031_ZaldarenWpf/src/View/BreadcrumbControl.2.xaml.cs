#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// BreadcrumbControl: the loading that the markup compiler would generate from BreadcrumbControl.xaml (the markup is not here).
    /// </summary>
    public partial class BreadcrumbControl : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.ItemsControl ItemsControl;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/breadcrumbcontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ItemsControl = (System.Windows.Controls.ItemsControl)this.FindName("ItemsControl");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
