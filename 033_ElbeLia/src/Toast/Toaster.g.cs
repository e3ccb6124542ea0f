#pragma warning disable 1591
namespace ElbeLia.Toast {
    
    
    /// <summary>
    /// Toaster: the named elements and handlers of its XAML.
    /// </summary>
    public partial class Toaster : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border ToastControl;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/toast/toaster.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ToastControl = ((System.Windows.Controls.Border)(target));
            this.ToastControl.MouseEnter += new System.Windows.Input.MouseEventHandler(this.OnMouseEnter);
            this.ToastControl.MouseLeave += new System.Windows.Input.MouseEventHandler(this.OnMouseLeave);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
