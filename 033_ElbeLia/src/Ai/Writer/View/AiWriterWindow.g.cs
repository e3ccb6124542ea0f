#pragma warning disable 1591
namespace ElbeLia.Ai.Writer.View {
    
    
    /// <summary>
    /// AiWriterWindow: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiWriterWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid Header;
        
        internal System.Windows.Controls.Border SizeTopLeft;
        
        internal System.Windows.Controls.Border SizeTop;
        
        internal System.Windows.Controls.Border DragHeader;
        
        internal System.Windows.Controls.Border SizeTopRight;
        
        internal System.Windows.Controls.Border MainBorder;
        
        internal System.Windows.Controls.Border SizeLeft;
        
        internal System.Windows.Controls.Border SizeRight;
        
        internal System.Windows.Controls.Border SizeBottomLeft;
        
        internal System.Windows.Controls.Border SizeBottom;
        
        internal System.Windows.Controls.Border SizeBottomRight;
        
        internal System.Windows.Controls.StackPanel ContentAndInput;
        
        internal System.Windows.Controls.Border BrowserBorder;
        
        internal CefSharp.Wpf.ChromiumWebBrowser CefBrowser;
        
        internal System.Windows.Controls.Grid Input;
        
        internal System.Windows.Controls.Border SizeInput;
        
        internal System.Windows.Controls.TextBox PromptTextBox;
        
        internal System.Windows.Controls.StackPanel NextPrevGenerating;
        
        internal System.Windows.Controls.Grid CancelGrid;
        
        internal System.Windows.Controls.StackPanel PagingPanel;
        
        internal System.Windows.Controls.Button Prev;
        
        internal System.Windows.Controls.Label ContentIndexLabel;
        
        internal System.Windows.Controls.Button Next;
        
        internal System.Windows.Controls.Grid Options;
        
        internal System.Windows.Controls.ScrollViewer EmptyContentScrollViewer;
        
        internal System.Windows.Controls.Menu EmptyContentOptionsMenu;
        
        internal System.Windows.Controls.ScrollViewer OptionsScrollViewer;
        
        internal System.Windows.Controls.Menu OptionsMenu;
        
        internal System.Windows.Controls.ScrollViewer RefineScrollViewer;
        
        internal System.Windows.Controls.Menu RefineOptionsMenu;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/writer/view/aiwriterwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Header = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.SizeTopLeft = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.SizeTop = ((System.Windows.Controls.Border)(target));
            return;
            case 4:
            this.DragHeader = ((System.Windows.Controls.Border)(target));
            return;
            case 5:
            this.SizeTopRight = ((System.Windows.Controls.Border)(target));
            return;
            case 6:
            this.MainBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 7:
            this.SizeLeft = ((System.Windows.Controls.Border)(target));
            return;
            case 8:
            this.SizeRight = ((System.Windows.Controls.Border)(target));
            return;
            case 9:
            this.SizeBottomLeft = ((System.Windows.Controls.Border)(target));
            return;
            case 10:
            this.SizeBottom = ((System.Windows.Controls.Border)(target));
            return;
            case 11:
            this.SizeBottomRight = ((System.Windows.Controls.Border)(target));
            return;
            case 12:
            this.ContentAndInput = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 13:
            this.BrowserBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 14:
            this.CefBrowser = ((CefSharp.Wpf.ChromiumWebBrowser)(target));
            this.CefBrowser.IsBrowserInitializedChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.CefBrowser_OnIsBrowserInitializedChanged);
            return;
            case 15:
            this.Input = ((System.Windows.Controls.Grid)(target));
            return;
            case 16:
            this.SizeInput = ((System.Windows.Controls.Border)(target));
            return;
            case 17:
            this.PromptTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 18:
            this.NextPrevGenerating = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 19:
            this.CancelGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 20:
            this.PagingPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 21:
            this.Prev = ((System.Windows.Controls.Button)(target));
            return;
            case 22:
            this.ContentIndexLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 23:
            this.Next = ((System.Windows.Controls.Button)(target));
            return;
            case 24:
            this.Options = ((System.Windows.Controls.Grid)(target));
            return;
            case 25:
            this.EmptyContentScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 26:
            this.EmptyContentOptionsMenu = ((System.Windows.Controls.Menu)(target));
            return;
            case 27:
            this.OptionsScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 28:
            this.OptionsMenu = ((System.Windows.Controls.Menu)(target));
            return;
            case 29:
            this.RefineScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 30:
            this.RefineOptionsMenu = ((System.Windows.Controls.Menu)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
