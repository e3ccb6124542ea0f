#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {
    
    
    /// <summary>
    /// Header
    /// </summary>
    internal sealed partial class Header : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Set on first load, so the markup is loaded once for each instance.
        /// </summary>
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/header.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Internal\Header.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Creates markup event handlers by method name. A name with no matching method here
            // throws.
            return ((System.Delegate)(global::System.Delegate.CreateDelegate(delegateType, this, handler)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // This markup has no named elements, so Connect only marks the content as loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
