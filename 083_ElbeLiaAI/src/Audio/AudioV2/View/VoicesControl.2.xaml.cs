#pragma warning disable 1591

namespace ElbeLia.AI.Audio.AudioV2.View {

    /// <summary>
    /// VoicesControl: the loading that the markup compiler would generate from VoicesControl.xaml.
    /// </summary>
    partial class VoicesControl : global::Zaldaren.Wpf.View.AnimatedUserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.TextBlock FavoritesTabLabel;
        internal global::System.Windows.Controls.TextBlock ZaldarenTabLabel;
        internal global::System.Windows.Controls.TextBlock CommunityTabLabel;
        internal global::System.Windows.Controls.TextBlock LegacyTabLabel;
        internal global::System.Windows.Controls.Grid SearchAndFilters;
        internal global::System.Windows.Controls.Grid SearchBoxes;
        internal global::System.Windows.Controls.TextBlock SortLabel;
        internal global::Zaldaren.Wpf.Controls.FilterToggleButton FiltersToggle;
        internal global::System.Windows.Controls.Grid TabContent;
        internal global::System.Windows.Controls.TextBlock LoadErrorMessage;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/audio/audiov2/view/voicescontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.FavoritesTabLabel = (global::System.Windows.Controls.TextBlock)this.FindName("FavoritesTabLabel");
            this.ZaldarenTabLabel = (global::System.Windows.Controls.TextBlock)this.FindName("ZaldarenTabLabel");
            this.CommunityTabLabel = (global::System.Windows.Controls.TextBlock)this.FindName("CommunityTabLabel");
            this.LegacyTabLabel = (global::System.Windows.Controls.TextBlock)this.FindName("LegacyTabLabel");
            this.SearchAndFilters = (global::System.Windows.Controls.Grid)this.FindName("SearchAndFilters");
            this.SearchBoxes = (global::System.Windows.Controls.Grid)this.FindName("SearchBoxes");
            this.SortLabel = (global::System.Windows.Controls.TextBlock)this.FindName("SortLabel");
            this.FiltersToggle = (global::Zaldaren.Wpf.Controls.FilterToggleButton)this.FindName("FiltersToggle");
            this.TabContent = (global::System.Windows.Controls.Grid)this.FindName("TabContent");
            this.LoadErrorMessage = (global::System.Windows.Controls.TextBlock)this.FindName("LoadErrorMessage");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
