#pragma warning disable 1591

namespace ElbeLia.Triggers.Internal.View {
    
    
    /// <summary>
    /// EditableBlock: the generated half of EditableBlock.xaml (its named elements).
    /// </summary>
    public partial class EditableBlock : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Primitives.ToggleButton Button;

        internal ElbeLia.Triggers.Internal.View.EditableBlockPopup Popup;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia.Triggers.Internal;component/view/editableblock.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Button = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 2:
            this.Popup = ((ElbeLia.Triggers.Internal.View.EditableBlockPopup)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
