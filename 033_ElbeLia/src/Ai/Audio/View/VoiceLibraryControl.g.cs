#pragma warning disable 1591
namespace ElbeLia.Ai.Audio.View {
    
    
    /// <summary>
    /// VoiceLibraryControl: the named elements and handlers of its XAML.
    /// </summary>
    partial class VoiceLibraryControl : Zaldaren.Wpf.View.AnimatedUserControl, System.Windows.Markup.IComponentConnector {
        
        internal Zaldaren.Wpf.Controls.FilterToggleButton FiltersToggle;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/ai/audio/view/voicelibrarycontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.Loaded += this.OnLoaded;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.FiltersToggle = ((Zaldaren.Wpf.Controls.FilterToggleButton)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
