#pragma warning disable 1591
namespace ElbeLia.TeamMedia {

    /// <summary>
    /// FolderNameDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class FolderNameDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBox NewName;

        internal ElbeLia.TeamMedia.PermissionsEditorControl PermissionsChunk;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/teammedia/foldernamedialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.NewName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 2:
            this.PermissionsChunk = ((ElbeLia.TeamMedia.PermissionsEditorControl)(target));
            return;
            case 3:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
