#pragma warning disable 1591
namespace ElbeLia.TeamMedia {

    /// <summary>
    /// MoveFolderDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class MoveFolderDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TreeView Tree;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        internal System.Windows.Controls.Button OkButton;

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/teammedia/movefolderdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Input.CommandBinding)(target)).CanExecute += this.NewFolderCommandCanExecute;
            ((System.Windows.Input.CommandBinding)(target)).Executed += this.NewFolderCommandExecutedAsync;
            return;
            case 2:
            this.Tree = ((System.Windows.Controls.TreeView)(target));
            ((System.Windows.Controls.TreeView)(target)).SelectedItemChanged += this.SelectionChanged;
            return;
            case 3:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.OkButton = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
