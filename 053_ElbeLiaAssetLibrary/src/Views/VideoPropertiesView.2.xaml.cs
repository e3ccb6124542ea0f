#pragma warning disable 1591
namespace ElbeLia.AssetLibrary.Views {
    
    
    /// <summary>
    /// VideoPropertiesView: the named elements and handler of VideoPropertiesView.xaml.
    /// </summary>
    internal sealed partial class VideoPropertiesView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border OuterBorder;
        
        internal System.Windows.Controls.Border ImageBorderForMultipleImages;
        
        internal System.Windows.Controls.Border ImageBorderForTwoImages;
        
        internal System.Windows.Controls.Border ImageBorder;
        
        internal ElbeLia.AssetLibrary.Views.VideoPlayer VideoPlayer;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/views/videopropertiesview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((ElbeLia.AssetLibrary.Views.VideoPropertiesView)(target)).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
            return;
            case 2:
            this.OuterBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.ImageBorderForMultipleImages = ((System.Windows.Controls.Border)(target));
            return;
            case 4:
            this.ImageBorderForTwoImages = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.ImageBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 6:
            this.VideoPlayer = ((ElbeLia.AssetLibrary.Views.VideoPlayer)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
