#pragma warning disable 1591
namespace ElbeLia.Ai.Images.View {
    
    
    /// <summary>
    /// AiImageEditCanvas: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiImageEditCanvas : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid PaintArea;
        
        internal System.Windows.Controls.Grid Surface;
        
        internal System.Windows.Media.MatrixTransform SurfaceTransform;
        
        internal System.Windows.Controls.Canvas LiveStrokeHost;
        
        internal System.Windows.Controls.Grid BrushCursor;
        
        internal System.Windows.Controls.Grid OverlayLayer;
        
        internal System.Windows.Controls.ItemsControl MarkerItems;
        
        internal System.Windows.Controls.Canvas EditorHost;
        
        internal System.Windows.Controls.Border Editor;
        
        internal System.Windows.Controls.Primitives.Thumb EditorGrip;
        
        internal System.Windows.Controls.TextBox EditorTextBox;
        
        internal System.Windows.Controls.TextBlock EditorPlaceholder;
        
        internal System.Windows.Controls.Primitives.ToggleButton ProblemButton;
        
        internal System.Windows.Controls.Primitives.Popup ProblemPopup;
        
        internal System.Windows.Controls.Button RejectButton;
        
        internal System.Windows.Controls.Button RegenerateButton;
        
        internal System.Windows.Controls.TextBlock HeldBackText;
        
        internal System.Windows.Controls.TextBlock NoticeText;
        
        internal System.Windows.Controls.Border ZoomBar;
        
        internal System.Windows.Controls.Button ZoomOutButton;
        
        internal System.Windows.Controls.TextBlock ZoomText;
        
        internal System.Windows.Controls.Button ZoomInButton;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/aiimageeditcanvas.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Controls.Grid)(target)).MouseWheel += this.OnCanvasMouseWheel;
            return;
            case 2:
            this.PaintArea = ((System.Windows.Controls.Grid)(target));
            this.PaintArea.LostMouseCapture += this.OnPaintAreaLostMouseCapture;
            this.PaintArea.MouseDown += this.OnPaintAreaMouseDown;
            this.PaintArea.MouseLeave += this.OnPaintAreaMouseLeave;
            this.PaintArea.MouseMove += this.OnPaintAreaMouseMove;
            this.PaintArea.MouseUp += this.OnPaintAreaMouseUp;
            this.PaintArea.SizeChanged += this.OnPaintAreaSizeChanged;
            return;
            case 3:
            this.Surface = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.SurfaceTransform = ((System.Windows.Media.MatrixTransform)(target));
            return;
            case 5:
            this.LiveStrokeHost = ((System.Windows.Controls.Canvas)(target));
            return;
            case 6:
            this.BrushCursor = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.OverlayLayer = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.MarkerItems = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 9:
            this.EditorHost = ((System.Windows.Controls.Canvas)(target));
            return;
            case 10:
            this.Editor = ((System.Windows.Controls.Border)(target));
            return;
            case 11:
            this.EditorGrip = ((System.Windows.Controls.Primitives.Thumb)(target));
            this.EditorGrip.DragDelta += this.OnEditorGripDragDelta;
            this.EditorGrip.KeyDown += this.OnEditorGripKeyDown;
            return;
            case 12:
            this.EditorTextBox = ((System.Windows.Controls.TextBox)(target));
            this.EditorTextBox.GotKeyboardFocus += this.OnEditorTextBoxGotKeyboardFocus;
            this.EditorTextBox.PreviewKeyDown += this.OnEditorTextBoxPreviewKeyDown;
            return;
            case 13:
            this.EditorPlaceholder = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.ProblemButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 15:
            this.ProblemPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 16:
            ((System.Windows.Controls.Button)(target)).Click += this.OnEditorDoneClick;
            return;
            case 17:
            this.RejectButton = ((System.Windows.Controls.Button)(target));
            return;
            case 18:
            this.RegenerateButton = ((System.Windows.Controls.Button)(target));
            this.RegenerateButton.IsEnabledChanged += this.OnRegenerateButtonIsEnabledChanged;
            return;
            case 19:
            this.HeldBackText = ((System.Windows.Controls.TextBlock)(target));
            this.HeldBackText.TargetUpdated += this.OnHeldBackTextTargetUpdated;
            return;
            case 20:
            ((System.Windows.Controls.TextBlock)(target)).TargetUpdated += this.OnAnnouncedTextUpdated;
            return;
            case 21:
            this.NoticeText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 22:
            this.ZoomBar = ((System.Windows.Controls.Border)(target));
            return;
            case 23:
            this.ZoomOutButton = ((System.Windows.Controls.Button)(target));
            return;
            case 24:
            this.ZoomText = ((System.Windows.Controls.TextBlock)(target));
            this.ZoomText.TargetUpdated += this.OnAnnouncedTextUpdated;
            return;
            case 25:
            this.ZoomInButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
