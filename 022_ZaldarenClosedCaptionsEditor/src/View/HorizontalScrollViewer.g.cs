#pragma warning disable 1591
namespace Zaldaren.ClosedCaptionsEditor.View {
    
    
    /// <summary>
    /// HorizontalScrollViewer: the handlers of its XAML.
    /// </summary>
    public partial class HorizontalScrollViewer : System.Windows.Controls.ScrollViewer, System.Windows.Markup.IComponentConnector {
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/view/horizontalscrollviewer.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the scroll viewer's own handlers (1).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer)(target)).Loaded += new System.Windows.RoutedEventHandler(this.HorizontalScrollViewer_OnLoaded);
            ((Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.HorizontalScrollViewer_OnPreviewMouseDown);
            ((Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer)(target)).PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.HorizontalScrollViewer_OnPreviewMouseUp);
            ((Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer)(target)).ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.HorizontalScrollViewer_OnScrollChanged);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
