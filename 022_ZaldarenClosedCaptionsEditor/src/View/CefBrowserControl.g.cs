#pragma warning disable 1591
namespace Zaldaren.ClosedCaptionsEditor.View {
    
    
    /// <summary>
    /// CefBrowserControl: the named elements and handlers of its XAML.
    /// </summary>
    public sealed partial class CefBrowserControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid ContentGrid;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/view/cefbrowsercontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the content grid (1) and the browser with its handlers (2).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ContentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.CefBrowser = ((CefSharp.Wpf.ChromiumWebBrowser)(target));
            this.CefBrowser.IsBrowserInitializedChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.CefBrowser_OnIsBrowserInitializedChanged);
            this.CefBrowser.LoadingStateChanged += new System.EventHandler<CefSharp.LoadingStateChangedEventArgs>(this.CefBrowser_OnLoadingStateChanged);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
