#pragma warning disable 1591
namespace ElbeLia.TeamMedia {

    /// <summary>
    /// PermissionsEditorControl: the named elements and handlers of its XAML.
    /// </summary>
    partial class PermissionsEditorControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal Zaldaren.Wpf.Controls.ComboBoxWithEmptyElement ShareeComboBox;

        internal System.Windows.Controls.ListBox Sharees;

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/teammedia/permissionseditorcontrol.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.ShareeComboBox = ((Zaldaren.Wpf.Controls.ComboBoxWithEmptyElement)(target));
            ((Zaldaren.Wpf.Controls.ComboBoxWithEmptyElement)(target)).SelectionChanged += this.IgnoreFilterTextChangeOnComboBoxSelectionChanged;
            ((Zaldaren.Wpf.Controls.ComboBoxWithEmptyElement)(target)).PreviewKeyUp += this.AddItemOnEnter;
            return;
            case 2:
            this.Sharees = ((System.Windows.Controls.ListBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
