#pragma warning disable 1591

namespace Zaldaren.ClosedCaptionsEditor {
    
    
    /// <summary>
    /// MainWindow: the named element its code-behind uses.
    /// </summary>
    public sealed partial class MainWindow : System.Windows.Markup.IComponentConnector {
        
        internal Zaldaren.ClosedCaptionsEditor.View.Editor EditorControl;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/mainwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the named elements: the editor (1).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.EditorControl = ((Zaldaren.ClosedCaptionsEditor.View.Editor)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
