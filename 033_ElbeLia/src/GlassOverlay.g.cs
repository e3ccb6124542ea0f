#pragma warning disable 1591
namespace ElbeLia {
    
    
    /// <summary>
    /// GlassOverlay: the named elements of its XAML.
    /// </summary>
    public partial class GlassOverlay : Zaldaren.Wpf.View.AnchoredWindow, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid Grid;
        
        internal ElbeLia.Toast.Toaster Toaster;
        
        internal ElbeLia.Toast.ContentToaster PersistentToaster;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/glassoverlay.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.Toaster = ((ElbeLia.Toast.Toaster)(target));
            return;
            case 3:
            this.PersistentToaster = ((ElbeLia.Toast.ContentToaster)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
