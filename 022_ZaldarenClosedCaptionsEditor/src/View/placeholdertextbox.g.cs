#pragma warning disable 1591
namespace Zaldaren.ClosedCaptionsEditor.View {
    
    
    /// <summary>
    /// PlaceholderTextBox: the named elements and handlers of its XAML.
    /// </summary>
    public partial class PlaceholderTextBox : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid RootGrid;
        
        internal System.Windows.Controls.Primitives.Popup FormattingPopUp;
        
        internal System.Windows.Controls.TextBox Placeholder;
        
        internal System.Windows.Controls.RichTextBox InputText;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/view/placeholdertextbox.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the control's load handlers (1), the root grid (2), the formatting popup (3), its bold, italic and underline buttons (4-6), the placeholder text box (7) and the rich text input (8).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((Zaldaren.ClosedCaptionsEditor.View.PlaceholderTextBox)(target)).Loaded += new System.Windows.RoutedEventHandler(this.PlaceholderTextBox_OnLoaded);
            ((Zaldaren.ClosedCaptionsEditor.View.PlaceholderTextBox)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.PlaceholderTextBox_OnUnloaded);
            return;
            case 2:
            this.RootGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.FormattingPopUp = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 4:
            ((System.Windows.Controls.Primitives.ToggleButton)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ToggleBoldButton_OnPreviewMouseDown);
            return;
            case 5:
            ((System.Windows.Controls.Primitives.ToggleButton)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ToggleItalicButton_OnPreviewMouseDown);
            return;
            case 6:
            ((System.Windows.Controls.Primitives.ToggleButton)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ToggleUnderlineButton_OnPreviewMouseDown);
            return;
            case 7:
            this.Placeholder = ((System.Windows.Controls.TextBox)(target));
            this.Placeholder.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.Placeholder_OnPreviewTextInput);
            this.Placeholder.SelectionChanged += new System.Windows.RoutedEventHandler(this.Placeholder_OnSelectionChanged);
            this.Placeholder.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.Placeholder_OnTextChanged);
            return;
            case 8:
            this.InputText = ((System.Windows.Controls.RichTextBox)(target));
            this.InputText.MouseMove += new System.Windows.Input.MouseEventHandler(this.InputText_OnMouseMove);
            this.InputText.SelectionChanged += new System.Windows.RoutedEventHandler(this.InputText_OnSelectionChanged);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
