#pragma warning disable 1591
namespace ElbeLia.Ai.Images.View {
    
    
    /// <summary>
    /// AiImage: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiImage : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Image GeneratedImage;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/images/view/aiimage.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the control's own handlers (1) and the image (2).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((ElbeLia.Ai.Images.View.AiImage)(target)).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.HandleDataContextChanged);
            ((ElbeLia.Ai.Images.View.AiImage)(target)).Loaded += new System.Windows.RoutedEventHandler(this.HandleLoadedAsync);
            return;
            case 2:
            this.GeneratedImage = ((System.Windows.Controls.Image)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
