#pragma warning disable 1591
namespace ElbeLia.FontUsage {
    
    
    /// <summary>
    /// FontUsageItemView: the named elements and handlers of its XAML.
    /// </summary>
    partial class FontUsageItemView : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Documents.Hyperlink NavigateHyperlink;
        
        internal System.Windows.Controls.TextBlock ReplaceWithLabel;
        
        internal Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder ReplaceFontComboBox;
        
        internal System.Windows.Controls.Button ReplaceUsageButton;
        
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/fontusage/fontusageitemview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.NavigateHyperlink = ((System.Windows.Documents.Hyperlink)(target));
            return;
            case 2:
            this.ReplaceWithLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.ReplaceFontComboBox = ((Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder)(target));
            return;
            case 4:
            this.ReplaceUsageButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
