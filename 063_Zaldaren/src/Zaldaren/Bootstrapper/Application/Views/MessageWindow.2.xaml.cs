#pragma warning disable 1591

namespace Zaldaren.Bootstrapper.Application.Views {
    
    
    /// <summary>
    /// MessageWindow: the generated half of MessageWindow.xaml (its named elements).
    /// </summary>
    internal sealed partial class MessageWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal Zaldaren.Bootstrapper.Application.Views.TitleBar TitleBar;
        
        internal System.Windows.Controls.TextBlock MessageTextBlock;
        
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/zaldaren/bootstrapper/application/views/messagewindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.TitleBar = ((Zaldaren.Bootstrapper.Application.Views.TitleBar)(target));
            return;
            case 2:
            this.MessageTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
