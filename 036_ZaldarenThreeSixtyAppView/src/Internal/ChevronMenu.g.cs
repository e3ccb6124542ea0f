#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {
    
    
    /// <summary>
    /// ChevronMenu
    /// </summary>
    internal sealed partial class ChevronMenu : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Assigned by Connect while the markup loads. It is null until InitializeComponent has
        /// run.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton ToggleButton;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/chevronmenu.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Internal\ChevronMenu.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Binds a handler named in the markup to this instance by method name.
            return ((System.Delegate)(global::System.Delegate.CreateDelegate(delegateType, this, handler)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Id 1 is the toggle button. Any other id falls through and marks the content as
            // loaded.
            switch (connectionId)
            {
            case 1:
            this.ToggleButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
