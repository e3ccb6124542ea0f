#pragma warning disable 1591
namespace ElbeLia.TeamMedia {

    /// <summary>
    /// ToastNotificationsControl: the named elements and handlers of its XAML.
    /// </summary>
    partial class ToastNotificationsControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/teammedia/toastnotificationscontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Input.CommandBinding)(target)).CanExecute += this.CloseCommandCanExecute;
            ((System.Windows.Input.CommandBinding)(target)).Executed += this.CloseCommandExecuted;
            return;
            case 2:
            ((System.Windows.Input.CommandBinding)(target)).CanExecute += this.OpenDetailsCommandCanExecute;
            ((System.Windows.Input.CommandBinding)(target)).Executed += this.OpenDetailsCommandExecuted;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
