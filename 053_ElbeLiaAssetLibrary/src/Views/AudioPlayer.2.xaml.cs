#pragma warning disable 1591

namespace ElbeLia.AssetLibrary.Views {
    
    
    /// <summary>
    /// AudioPlayer: the named elements its code-behind uses.
    /// </summary>
    internal sealed partial class AudioPlayer : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.MediaElement MediaElement;
        
        internal System.Windows.Controls.Button PlayPauseButton;
        
        internal System.Windows.Controls.Slider Slider;
        
        internal System.Windows.Controls.TextBlock ElapsedTime;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/views/audioplayer.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the named elements and their handlers: the media element (1), the play/pause
        /// button (2), the slider (3), the elapsed-time text (4) and the
        /// storyboard's media timeline (5).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MediaElement = ((System.Windows.Controls.MediaElement)(target));
            this.MediaElement.MediaOpened += new System.Windows.RoutedEventHandler(this.MediaElement_OnMediaOpened);
            this.MediaElement.MediaEnded += new System.Windows.RoutedEventHandler(this.MediaElement_OnMediaEnded);
            return;
            case 2:
            this.PlayPauseButton = ((System.Windows.Controls.Button)(target));
            this.PlayPauseButton.Click += new System.Windows.RoutedEventHandler(this.PlayPauseButton_OnClick);
            return;
            case 3:
            this.Slider = ((System.Windows.Controls.Slider)(target));
            this.Slider.AddHandler(System.Windows.Controls.Primitives.Thumb.DragStartedEvent, new System.Windows.Controls.Primitives.DragStartedEventHandler(this.Slider_OnDragStarted));
            this.Slider.AddHandler(System.Windows.Controls.Primitives.Thumb.DragCompletedEvent, new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.Slider_OnDragCompleted));
            this.Slider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.Slider_OnValueChanged);
            return;
            case 4:
            this.ElapsedTime = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            ((System.Windows.Media.MediaTimeline)(target)).CurrentTimeInvalidated += new System.EventHandler(this.MediaTimelineOnCurrentTimeInvalidated);
            ((System.Windows.Media.MediaTimeline)(target)).CurrentGlobalSpeedInvalidated += new System.EventHandler(this.MediaClockCurrentGlobalSpeedInvalidated);
            ((System.Windows.Media.MediaTimeline)(target)).CurrentStateInvalidated += new System.EventHandler(this.MediaClockOnCurrentStateInvalidated);
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
