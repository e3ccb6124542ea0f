#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {

    /// <summary>
    /// Popup: the loading that the markup compiler would generate from Popup.xaml (the markup is not here).
    /// </summary>
    internal sealed partial class Popup : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Grid Grid;
        internal System.Windows.Controls.Grid MenuItemGrid;
        internal System.Windows.Controls.Border PopupMenuBorder;
        internal System.Windows.Controls.ItemsControl ItemsControl;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/popup.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.Grid = (System.Windows.Controls.Grid)this.FindName("Grid");
            this.MenuItemGrid = (System.Windows.Controls.Grid)this.FindName("MenuItemGrid");
            this.PopupMenuBorder = (System.Windows.Controls.Border)this.FindName("PopupMenuBorder");
            this.ItemsControl = (System.Windows.Controls.ItemsControl)this.FindName("ItemsControl");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
