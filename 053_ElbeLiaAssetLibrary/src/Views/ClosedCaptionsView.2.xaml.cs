#pragma warning disable 1591
namespace ElbeLia.AssetLibrary.Views {
    
    
    /// <summary>
    /// ClosedCaptionsView: the named element and handler its code-behind uses (no XAML here).
    /// </summary>
    internal partial class ClosedCaptionsView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Button MainButton;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia.AssetLibrary;component/views/closedcaptionsview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Connects the main caption button (1) and the caption menu button (2).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainButton = ((System.Windows.Controls.Button)(target));
            this.MainButton.Click += new System.Windows.RoutedEventHandler(this.CaptionButtonOnClick);
            return;
            case 2:
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.CaptionButtonOnClick);
            return;
            }
            this._contentLoaded = true;
        }
    }
}
