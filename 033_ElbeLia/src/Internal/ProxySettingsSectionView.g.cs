#pragma warning disable 1591
namespace ElbeLia.Internal {

    /// <summary>
    /// ProxySettingsSectionView: the named elements and handlers of its XAML.
    /// </summary>
    partial class ProxySettingsSectionView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.TextBlock ProxyUsernameLabel;

        internal System.Windows.Controls.TextBox ProxyUsernameTextBox;

        internal System.Windows.Controls.TextBlock ProxyPasswordLabel;

        internal System.Windows.Controls.PasswordBox ProxyPasswordBox;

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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/internal/proxysettingssectionview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((System.Windows.Documents.Hyperlink)(target)).Click += this.ChangeProxySettings_OnClick;
            return;
            case 2:
            this.ProxyUsernameLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.ProxyUsernameTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 4:
            this.ProxyPasswordLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.ProxyPasswordBox = ((System.Windows.Controls.PasswordBox)(target));
            ((System.Windows.Controls.PasswordBox)(target)).PasswordChanged += this.ProxyPasswordBox_OnPasswordChanged;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
