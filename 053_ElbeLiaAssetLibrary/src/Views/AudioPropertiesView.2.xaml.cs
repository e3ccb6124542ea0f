#pragma warning disable 1591
namespace ElbeLia.AssetLibrary.Views {
    
    
    /// <summary>
    /// AudioPropertiesView: the named elements and handler its code-behind uses (no XAML here).
    /// </summary>
    internal sealed partial class AudioPropertiesView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border ImageBorderForTwoImages;
        
        internal System.Windows.Controls.Border ImageBorderForMultipleImages;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/views/audiopropertiesview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the view's data context handler (1) and the stacked image borders for two and for more images (2, 3).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((ElbeLia.AssetLibrary.Views.AudioPropertiesView)(target)).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
            return;
            case 2:
            this.ImageBorderForTwoImages = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.ImageBorderForMultipleImages = ((System.Windows.Controls.Border)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
