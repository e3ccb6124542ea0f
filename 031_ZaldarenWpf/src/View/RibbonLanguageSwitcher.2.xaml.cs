#pragma warning disable 1591

namespace Zaldaren.Wpf.View {

    /// <summary>
    /// RibbonLanguageSwitcher: the loading that the markup compiler would generate from RibbonLanguageSwitcher.xaml.
    /// </summary>
    public partial class RibbonLanguageSwitcher : global::System.Windows.Window, System.Windows.Markup.IComponentConnector {

        internal global::Zaldaren.Wpf.View.AnimatedEllipsisTextBlock translationProgressHeaderTextBlock;
        internal global::System.Windows.Controls.ItemsControl translationProgressStepsItemsControl;
        internal global::System.Windows.Controls.TextBlock stepDetailTextBlock;
        internal global::System.Windows.Controls.ScrollViewer languageListScrollViewer;
        internal global::System.Windows.Controls.ListBox SourceLanguageListBox;
        internal global::System.Windows.Controls.ListBox TranslatedLanguageListBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/view/ribbonlanguageswitcher.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.translationProgressHeaderTextBlock = (global::Zaldaren.Wpf.View.AnimatedEllipsisTextBlock)this.FindName("translationProgressHeaderTextBlock");
            this.translationProgressStepsItemsControl = (global::System.Windows.Controls.ItemsControl)this.FindName("translationProgressStepsItemsControl");
            this.stepDetailTextBlock = (global::System.Windows.Controls.TextBlock)this.FindName("stepDetailTextBlock");
            this.languageListScrollViewer = (global::System.Windows.Controls.ScrollViewer)this.FindName("languageListScrollViewer");
            this.SourceLanguageListBox = (global::System.Windows.Controls.ListBox)this.FindName("SourceLanguageListBox");
            this.TranslatedLanguageListBox = (global::System.Windows.Controls.ListBox)this.FindName("TranslatedLanguageListBox");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
