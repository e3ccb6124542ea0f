#pragma warning disable 1591

namespace Zaldaren.Bootstrapper.Application.Views {
    
    
    /// <summary>
    /// App: the generated half of App.xaml (its Startup handler).
    /// </summary>
    internal partial class App : System.Windows.Application {
        
        /// <summary>
        /// Set on first load, so later InitializeComponent calls return at once.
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
            this.Startup += new System.Windows.StartupEventHandler(this.App_OnStartup);
        }
    }
}

#pragma warning restore 1591
