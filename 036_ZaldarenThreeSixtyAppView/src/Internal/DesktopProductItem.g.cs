#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View.Internal {
    
    
    /// <summary>
    /// DesktopProductItem
    /// </summary>
    internal sealed partial class DesktopProductItem : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 39 "..\..\..\Internal\DesktopProductItem.xaml"
        /// <summary>
        /// The named elements below are assigned by Connect during loading. They stay null until
        /// InitializeComponent runs.
        /// </summary>
        internal Zaldaren.ThreeSixty.App.View.Internal.ChannelFeatureBadgeLabel BetaBadge;
        
        #line default
        #line hidden
        
        
        #line 55 "..\..\..\Internal\DesktopProductItem.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.ChevronMenu ChevronMenu;
        
        #line default
        #line hidden
        
        
        #line 88 "..\..\..\Internal\DesktopProductItem.xaml"
        internal System.Windows.Controls.Button ActionButton;
        
        #line default
        #line hidden
        
        
        #line 98 "..\..\..\Internal\DesktopProductItem.xaml"
        internal System.Windows.Controls.Grid StudioActionButtonContainer;
        
        #line default
        #line hidden
        
        
        #line 111 "..\..\..\Internal\DesktopProductItem.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton StudioToggleButton;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Stops the markup from being loaded twice into the same instance.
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/internal/desktopproductitem.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Internal\DesktopProductItem.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            // Creates markup handlers by method name on this instance. If the name matches no
            // method here, creation throws.
            return ((System.Delegate)(global::System.Delegate.CreateDelegate(delegateType, this, handler)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids 1 to 5 map, in markup order, to the five named elements. Each case returns, so
            // only unknown ids reach the loaded flag below.
            switch (connectionId)
            {
            case 1:
            this.BetaBadge = ((Zaldaren.ThreeSixty.App.View.Internal.ChannelFeatureBadgeLabel)(target));
            return;

            case 2:
            this.ChevronMenu = ((Zaldaren.ThreeSixty.App.View.Internal.ChevronMenu)(target));
            return;

            case 3:
            this.ActionButton = ((System.Windows.Controls.Button)(target));
            return;

            case 4:
            this.StudioActionButtonContainer = ((System.Windows.Controls.Grid)(target));
            return;

            case 5:
            this.StudioToggleButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
