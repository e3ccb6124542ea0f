#pragma warning disable 1591
namespace ElbeLia.StorylineLabs.View {
    
    
    /// <summary>
    /// StorylineLabsListView: the named elements and handlers of its XAML.
    /// </summary>
    partial class StorylineLabsListView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Border StorylineLabsMainBorder;
        
        internal System.Windows.Controls.Button StorylineLabsRestartButton;
        
        internal System.Windows.Controls.ScrollViewer StorylineLabsScrollViewer;
        
        internal System.Windows.Controls.ItemsControl StorylineLabsItemsControl;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/storylinelabs/view/storylinelabslistview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.StorylineLabsMainBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 2:
            this.StorylineLabsRestartButton = ((System.Windows.Controls.Button)(target));
            return;
            case 3:
            this.StorylineLabsScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 4:
            this.StorylineLabsItemsControl = ((System.Windows.Controls.ItemsControl)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
