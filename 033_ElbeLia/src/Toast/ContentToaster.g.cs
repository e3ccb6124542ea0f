#pragma warning disable 1591
namespace ElbeLia.Toast {
    
    
    /// <summary>
    /// ContentToaster: the named elements and handlers of its XAML.
    /// </summary>
    public partial class ContentToaster : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border ContentToastControl;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/toast/contenttoaster.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ContentToastControl = ((System.Windows.Controls.Border)(target));
            this.ContentToastControl.MouseEnter += new System.Windows.Input.MouseEventHandler(this.OnMouseEnter);
            this.ContentToastControl.MouseLeave += new System.Windows.Input.MouseEventHandler(this.OnMouseLeave);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
