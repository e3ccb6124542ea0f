#pragma warning disable 1591
namespace ElbeLia.Internal {

    /// <summary>
    /// SettingsDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class SettingsDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TabControl SettingsTabs;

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/internal/settingsdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Controls.Button)(target)).Click += this.ResetPrompts_OnClick;
            return;
            case 2:
            ((System.Windows.Controls.Button)(target)).Click += this.Save_OnClick;
            return;
            case 3:
            ((System.Windows.Controls.Button)(target)).Click += this.Cancel_OnClick;
            return;
            case 4:
            this.SettingsTabs = ((System.Windows.Controls.TabControl)(target));
            return;
            case 5:
            ((System.Windows.Controls.Button)(target)).Click += this.SpellingOptions_OnClick;
            return;
            case 6:
            ((System.Windows.Controls.Button)(target)).Click += this.AutoCorrectOptions_OnClick;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
