#pragma warning disable 1591
namespace ElbeLia.Ai.Images.View {
    
    
    /// <summary>
    /// AiImageEditDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiImageEditDialog : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.RadioButton MaskToolButton;
        
        internal System.Windows.Controls.ContextMenu MaskToolMenu;
        
        internal System.Windows.Controls.TextBlock BrushSizeLabel;
        
        internal ElbeLia.Ai.Images.View.AiImageEditCanvas EditCanvas;
        
        internal System.Windows.Controls.Primitives.ToggleButton VersionThumbnailsToggle;
        
        internal System.Windows.Controls.Primitives.ToggleButton GlobalEditToggle;
        
        internal System.Windows.Controls.TextBox GlobalPromptTextBox;
        
        internal System.Windows.Controls.ScrollViewer GlobalEditHistory;
        
        internal System.Windows.Controls.Grid VersionStrip;
        
        internal System.Windows.Controls.RadioButton OriginalTile;
        
        internal System.Windows.Controls.Button EarlierVersionsButton;
        
        internal System.Windows.Controls.ScrollViewer VersionsScroller;
        
        internal System.Windows.Controls.ItemsControl VersionsList;
        
        internal System.Windows.Controls.Button LaterVersionsButton;
        
        internal Zaldaren.Wpf.View.TextPopupButton SentPromptButton;
        
        internal System.Windows.Controls.TextBlock TriesAtOnceLabel;
        
        internal System.Windows.Controls.TextBlock RetriesLabel;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/aiimageeditdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((ElbeLia.Ai.Images.View.AiImageEditDialog)(target)).PreviewKeyDown += this.OnPreviewKeyDown;
            return;
            case 2:
            this.MaskToolButton = ((System.Windows.Controls.RadioButton)(target));
            this.MaskToolButton.Click += this.OnMaskToolClick;
            return;
            case 3:
            this.MaskToolMenu = ((System.Windows.Controls.ContextMenu)(target));
            return;
            case 4:
            this.BrushSizeLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.EditCanvas = ((ElbeLia.Ai.Images.View.AiImageEditCanvas)(target));
            return;
            case 6:
            this.VersionThumbnailsToggle = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 7:
            this.GlobalEditToggle = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 8:
            this.GlobalPromptTextBox = ((System.Windows.Controls.TextBox)(target));
            this.GlobalPromptTextBox.PreviewKeyDown += this.OnGlobalPromptPreviewKeyDown;
            return;
            case 9:
            this.GlobalEditHistory = ((System.Windows.Controls.ScrollViewer)(target));
            this.GlobalEditHistory.ScrollChanged += this.OnHistoryScrollChanged;
            return;
            case 10:
            ((System.Windows.Controls.TextBlock)(target)).Loaded += this.OnAnnouncedTextLoaded;
            ((System.Windows.Controls.TextBlock)(target)).Unloaded += this.OnAnnouncedTextUnloaded;
            return;
            case 11:
            ((System.Windows.Controls.TextBlock)(target)).Loaded += this.OnAnnouncedTextLoaded;
            ((System.Windows.Controls.TextBlock)(target)).Unloaded += this.OnAnnouncedTextUnloaded;
            return;
            case 12:
            this.VersionStrip = ((System.Windows.Controls.Grid)(target));
            this.VersionStrip.PreviewKeyDown += this.OnVersionStripPreviewKeyDown;
            this.VersionStrip.AddHandler(System.Windows.Controls.Primitives.ToggleButton.CheckedEvent, new System.Windows.RoutedEventHandler(this.OnVersionChecked));
            return;
            case 13:
            this.OriginalTile = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 14:
            this.EarlierVersionsButton = ((System.Windows.Controls.Button)(target));
            this.EarlierVersionsButton.Click += this.OnEarlierVersionsClick;
            return;
            case 15:
            this.VersionsScroller = ((System.Windows.Controls.ScrollViewer)(target));
            this.VersionsScroller.PreviewMouseWheel += this.OnVersionsMouseWheel;
            this.VersionsScroller.ScrollChanged += this.OnVersionsScrollChanged;
            return;
            case 16:
            this.VersionsList = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 17:
            this.LaterVersionsButton = ((System.Windows.Controls.Button)(target));
            this.LaterVersionsButton.Click += this.OnLaterVersionsClick;
            return;
            case 18:
            this.SentPromptButton = ((Zaldaren.Wpf.View.TextPopupButton)(target));
            return;
            case 19:
            ((System.Windows.Controls.Button)(target)).Click += this.OnCancelClick;
            return;
            case 20:
            this.TriesAtOnceLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 21:
            this.RetriesLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 22:
            ((System.Windows.Controls.TextBlock)(target)).Loaded += this.OnAnnouncedTextLoaded;
            ((System.Windows.Controls.TextBlock)(target)).Unloaded += this.OnAnnouncedTextUnloaded;
            return;
            case 23:
            ((System.Windows.Controls.TextBlock)(target)).Loaded += this.OnAnnouncedTextLoaded;
            ((System.Windows.Controls.TextBlock)(target)).Unloaded += this.OnAnnouncedTextUnloaded;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
