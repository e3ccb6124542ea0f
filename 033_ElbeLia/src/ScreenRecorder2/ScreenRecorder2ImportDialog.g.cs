#pragma warning disable 1591
namespace ElbeLia.ScreenRecorder2 {
    
    
    /// <summary>
    /// ScreenRecorder2ImportDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class ScreenRecorder2ImportDialog : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Grid PreviewHost;
        
        internal System.Windows.Controls.Grid PosterLayer;
        
        internal System.Windows.Controls.Button PlaybackButton;
        
        internal System.Windows.Controls.Button TheaterButton;
        
        internal System.Windows.Controls.TextBlock NameLabel;
        
        internal System.Windows.Controls.TextBox NameEditor;
        
        internal System.Windows.Controls.TextBlock NameText;
        
        internal System.Windows.Controls.TextBlock SceneLabel;
        
        internal System.Windows.Controls.ComboBox SceneSelector;
        
        internal System.Windows.Controls.TextBlock SceneNameLabel;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/screenrecorder2/screenrecorder2importdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.PreviewHost = ((System.Windows.Controls.Grid)(target));
            this.PreviewHost.SizeChanged += new System.Windows.SizeChangedEventHandler(this.PreviewHost_OnSizeChanged);
            return;
            case 2:
            this.PosterLayer = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.PlaybackButton = ((System.Windows.Controls.Button)(target));
            this.PlaybackButton.Click += new System.Windows.RoutedEventHandler(this.PlaybackButton_OnClick);
            return;
            case 4:
            this.TheaterButton = ((System.Windows.Controls.Button)(target));
            this.TheaterButton.Click += new System.Windows.RoutedEventHandler(this.TheaterButton_OnClick);
            return;
            case 5:
            this.NameLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.NameEditor = ((System.Windows.Controls.TextBox)(target));
            return;
            case 7:
            this.NameText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.SceneLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.SceneSelector = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 10:
            this.SceneNameLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.RecordAgainButton_OnClick);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
