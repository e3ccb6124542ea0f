#pragma warning disable 1591
namespace ElbeLia.Ai.SidePanel {
    
    
    /// <summary>
    /// AiBrowserControl: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiBrowserControl : System.Windows.Markup.IComponentConnector {
        
        internal CefSharp.Wpf.ChromiumWebBrowser CefBrowser;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/sidepanel/aibrowsercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Controls.Button)(target)).Click += this.RefreshBrowserClick;
            return;
            case 2:
            this.CefBrowser = ((CefSharp.Wpf.ChromiumWebBrowser)(target));
            this.CefBrowser.FrameLoadEnd += this.CefBrowser_OnFrameLoadEnd;
            this.CefBrowser.IsBrowserInitializedChanged += this.CefBrowser_OnIsBrowserInitializedChanged;
            this.CefBrowser.LoadError += this.CefBrowser_OnLoadError;
            this.CefBrowser.MouseDoubleClick += this.CefBrowser_OnMouseDoubleClick;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
