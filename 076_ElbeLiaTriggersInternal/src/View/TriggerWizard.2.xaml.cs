#pragma warning disable 1591

namespace ElbeLia.Triggers.Internal.View {
    
    
    /// <summary>
    /// TriggerWizard: the generated half of TriggerWizard.xaml (its named elements).
    /// </summary>
    public partial class TriggerWizard : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Window Me;

        internal System.Windows.Controls.Border ButtonTray;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        internal System.Windows.Controls.Border Header;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia.Triggers.Internal;component/view/triggerwizard.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Me = ((System.Windows.Window)(target));
            return;
            case 2:
            this.ButtonTray = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.Header = ((System.Windows.Controls.Border)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
