#pragma warning disable 1591
namespace ElbeLia.Localization {
    
    
    /// <summary>
    /// GlossaryInformation: the named elements and handlers of its XAML.
    /// </summary>
    partial class GlossaryInformation : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid MainGrid;
        
        internal System.Windows.Controls.Control GlossarySelectionInformation;
        
        internal Zaldaren.Wpf.Icons.Icon GlossaryDeletedIcon;
        
        internal System.Windows.Controls.TextBlock GlossaryDeletedTextBlock;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/localization/glossaryinformation.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.GlossarySelectionInformation = ((System.Windows.Controls.Control)(target));
            return;
            case 3:
            this.GlossaryDeletedIcon = ((Zaldaren.Wpf.Icons.Icon)(target));
            return;
            case 4:
            this.GlossaryDeletedTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
