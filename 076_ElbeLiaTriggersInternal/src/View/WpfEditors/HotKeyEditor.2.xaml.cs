#pragma warning disable 1591

namespace ElbeLia.Triggers.Internal.View.WpfEditors {
    
    
    /// <summary>
    /// HotKeyEditor: the generated half of HotKeyEditor.xaml.
    /// </summary>
    internal sealed partial class HotKeyEditor : System.Windows.Controls.TextBox, System.Windows.Markup.IComponentConnector {
        
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia.Triggers.Internal;component/view/wpfeditors/hotkeyeditor.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            }
            this._contentLoaded = true;
        }
    }
}
