#pragma warning disable 1591
namespace Zaldaren.ClosedCaptionsEditor.View {
    
    
    /// <summary>
    /// Editor: the named elements and handlers its code-behind uses (no XAML here).
    /// </summary>
    public partial class Editor : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal Zaldaren.ClosedCaptionsEditor.View.CefBrowserControl MediaPlayer;
        
        internal System.Windows.Controls.TextBlock VideoPreviewBox;
        
        internal System.Windows.Controls.TextBlock AudioPreviewBox;
        
        internal System.Windows.Controls.Grid WaveformRoot;
        
        internal System.Windows.Controls.Image Waveform;
        
        internal Zaldaren.ClosedCaptionsEditor.View.Ruler Ruler;
        
        internal Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer ScrollViewer;
        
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
            System.Uri resourceLocater = new System.Uri("/Zaldaren.ClosedCaptionsEditor;component/view/editor.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the editor's size handler (1), the media player (2), the caption previews over video and audio (3, 4), the waveform's root and image (5, 6), the ruler (7), the timeline's scroll viewer (8), the timeline area (9), the playhead's grid and the playhead (10, 11) and the zoom buttons (12, 13).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((Zaldaren.ClosedCaptionsEditor.View.Editor)(target)).SizeChanged += new System.Windows.SizeChangedEventHandler(this.Editor_OnSizeChanged);
            return;
            case 2:
            this.MediaPlayer = ((Zaldaren.ClosedCaptionsEditor.View.CefBrowserControl)(target));
            return;
            case 3:
            this.VideoPreviewBox = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.AudioPreviewBox = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.WaveformRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 6:
            this.Waveform = ((System.Windows.Controls.Image)(target));
            return;
            case 7:
            this.Ruler = ((Zaldaren.ClosedCaptionsEditor.View.Ruler)(target));
            return;
            case 8:
            this.ScrollViewer = ((Zaldaren.ClosedCaptionsEditor.View.HorizontalScrollViewer)(target));
            this.ScrollViewer.UserScrolled += new System.EventHandler<Zaldaren.ClosedCaptionsEditor.EventArgs.HorizontalScrollChangedEventArgs>(this.ScrollViewer_OnUserScrolled);
            this.ScrollViewer.ApplicationScrolled += new System.EventHandler<Zaldaren.ClosedCaptionsEditor.EventArgs.HorizontalScrollChangedEventArgs>(this.ScrollViewer_OnApplicationScrolled);
            this.ScrollViewer.SizeChanged += new System.Windows.SizeChangedEventHandler(this.ScrollViewer_OnSizeChanged);
            return;
            case 9:
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.TimeLine_OnMouseLeave);
            ((System.Windows.Controls.Grid)(target)).PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.Timeline_PreviewMouseMove);
            ((System.Windows.Controls.Grid)(target)).PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.Timeline_PreviewMouseUp);
            return;
            case 10:
            ((System.Windows.Controls.Grid)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.PlayheadGrid_PreviewMouseDown);
            ((System.Windows.Controls.Grid)(target)).PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.PlayheadGrid_PreviewMouseMove);
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.PlayheadGrid_MouseLeave);
            return;
            case 11:
            ((Zaldaren.ClosedCaptionsEditor.View.Playhead)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Playhead_PreviewMouseDown);
            ((Zaldaren.ClosedCaptionsEditor.View.Playhead)(target)).PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.Playhead_PreviewMouseUp);
            return;
            case 12:
            ((System.Windows.UIElement)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ZoomOut_MouseDown);
            return;
            case 13:
            ((System.Windows.UIElement)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.ZoomIn_MouseDown);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
