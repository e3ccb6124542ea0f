#pragma warning disable 1591

namespace ElbeLia.Triggers.Internal.View {
    
    
    /// <summary>
    /// XApiAdvancedEditorDialog: the generated half of XApiAdvancedEditorDialog.xaml (its named elements).
    /// </summary>
    internal partial class XApiAdvancedEditorDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Label NameLabel;

        internal System.Windows.Controls.TextBox NameTextBox;

        internal System.Windows.Controls.Label XApiMenuLabel;

        internal System.Windows.Controls.MenuItem VerbMenuItem;

        internal System.Windows.Controls.Primitives.ToggleButton VariablesButton;

        internal System.Windows.Controls.Label VariablesLabel;

        internal System.Windows.Controls.Primitives.Popup VariablesPopup;

        internal System.Windows.Controls.Label XApiLabel;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        internal ICSharpCode.AvalonEdit.TextEditor TextEditor;

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ElbeLia.Triggers.Internal;component/view/xapiadvancededitordialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.NameLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.NameTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 3:
            this.XApiMenuLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.VerbMenuItem = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 5:
            this.VariablesButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 6:
            this.VariablesLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.VariablesPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 8:
            this.XApiLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 10:
            this.TextEditor = ((ICSharpCode.AvalonEdit.TextEditor)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
