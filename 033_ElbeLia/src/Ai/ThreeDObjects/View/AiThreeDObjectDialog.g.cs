#pragma warning disable 1591
namespace ElbeLia.Ai.ThreeDObjects.View {
    
    
    /// <summary>
    /// AiThreeDObjectDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiThreeDObjectDialog : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border DropArea;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/threedobjects/view/aithreedobjectdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.DropArea = ((System.Windows.Controls.Border)(target));
            this.DropArea.DragOver += new System.Windows.DragEventHandler(this.OnDragOver);
            this.DropArea.Drop += new System.Windows.DragEventHandler(this.OnDrop);
            this.DropArea.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.OnImportClicked);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
