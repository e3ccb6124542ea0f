#pragma warning disable 1591
namespace Zaldaren.ClosedCaptionsEditor.View {
    
    
    /// <summary>
    /// CaptionControl: the named elements and handlers its code-behind uses (no XAML here).
    /// </summary>
    public partial class CaptionControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid Grid;
        
        internal Zaldaren.ClosedCaptionsEditor.View.PlaceholderTextBox CaptionTextBox;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/view/captioncontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the control's load handler (1), its grid (2), the caption marker (3), the text box (4) and the marker's left, right and top/bottom edges (5-7).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((Zaldaren.ClosedCaptionsEditor.View.CaptionControl)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CaptionControl_OnLoaded);
            return;
            case 2:
            this.Grid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            ((System.Windows.UIElement)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Caption_PreviewMouseDown);
            ((System.Windows.UIElement)(target)).PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.Caption_PreviewMouseUp);
            ((System.Windows.UIElement)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.Caption_MouseEnter);
            ((System.Windows.UIElement)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.Caption_MouseLeave);
            return;
            case 4:
            this.CaptionTextBox = ((Zaldaren.ClosedCaptionsEditor.View.PlaceholderTextBox)(target));
            this.CaptionTextBox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.TextBox_OnPreviewKeyDown);
            return;
            case 5:
            ((System.Windows.UIElement)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LeftEdge_PreviewMouseDown);
            return;
            case 6:
            ((System.Windows.UIElement)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.RightEdge_PreviewMouseDown);
            return;
            case 7:
            ((System.Windows.UIElement)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.TopBottomEdge_PreviewMouseDown);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
