#pragma warning disable 1591
namespace ElbeLia.FontUsage {
    
    
    /// <summary>
    /// FontGroupView: the named elements and handlers of its XAML.
    /// </summary>
    partial class FontGroupView : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid FontGroupGrid;
        
        internal System.Windows.Controls.Border FontGroupHeaderBorder;
        
        internal System.Windows.Controls.Primitives.ToggleButton ExpanderToggle;
        
        internal Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder ReplaceAllFontComboBox;
        
        internal System.Windows.Controls.Button ReplaceAllButton;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/fontusage/fontgroupview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.FontGroupGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.FontGroupHeaderBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.ExpanderToggle = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 4:
            this.ReplaceAllFontComboBox = ((Zaldaren.Wpf.Controls.ComboBoxWithPlaceholder)(target));
            return;
            case 5:
            this.ReplaceAllButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
