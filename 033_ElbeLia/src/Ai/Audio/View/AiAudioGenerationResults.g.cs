#pragma warning disable 1591
namespace ElbeLia.Ai.Audio.View {
    
    
    /// <summary>
    /// AiAudioGenerationResults: the named elements and handlers of its XAML.
    /// </summary>
    partial class AiAudioGenerationResults : System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Slider TimelineSlider;
        
        internal System.Windows.Controls.Primitives.Track PART_Track;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/audio/view/aiaudiogenerationresults.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.TimelineSlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 2:
            ((System.Windows.Controls.Border)(target)).MouseLeftButtonDown += this.Track_OnMouseLeftButtonDown;
            return;
            case 3:
            this.PART_Track = ((System.Windows.Controls.Primitives.Track)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
