#pragma warning disable 1591
namespace ElbeLia.AssetLibrary.Views {
    
    
    /// <summary>
    /// ImagePropertiesView: the named elements and handlers its code-behind uses (no XAML here).
    /// </summary>
    internal sealed partial class ImagePropertiesView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border OuterBorder;
        
        internal System.Windows.Controls.Border ImageBorderForMultipleImages;
        
        internal System.Windows.Controls.Border ImageBorderForTwoImages;
        
        internal System.Windows.Controls.Border ImageBorder;
        
        internal System.Windows.Controls.Border ZoomPanBorder;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/views/imagepropertiesview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the view's data context handler (1), the outer and stacked image borders (2-5),
        /// the zoom/pan border with its mouse handlers (6) and the image with its click and hover handlers (7).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((ElbeLia.AssetLibrary.Views.ImagePropertiesView)(target)).DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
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
            this.ZoomPanBorder = ((System.Windows.Controls.Border)(target));
            this.ZoomPanBorder.MouseMove += new System.Windows.Input.MouseEventHandler(this.ZoomPanBorder_OnMouseMove);
            this.ZoomPanBorder.MouseLeave += new System.Windows.Input.MouseEventHandler(this.ZoomPanBorder_OnMouseLeave);
            return;
            case 7:
            ((System.Windows.Controls.Image)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ImageOnMouseLeftButtonDown);
            ((System.Windows.Controls.Image)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.Image_OnMouseEnter);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
