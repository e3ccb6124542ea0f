#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {
    
    
    /// <summary>
    /// ChannelFeatureBadgeLabel
    /// </summary>
    internal sealed partial class ChannelFeatureBadgeLabel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Set on first load, so InitializeComponent loads the markup at most once for each
        /// instance.
        /// </summary>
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/channelfeaturebadgelabel.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Internal\ChannelFeatureBadgeLabel.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // This markup names no elements, so every connection id only marks the content as
            // loaded.
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
