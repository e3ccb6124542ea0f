#pragma warning disable 1591
namespace ElbeLia.Localization {
    
    
    /// <summary>
    /// TranslationResultWpfDialog: the named elements and handlers of its XAML.
    /// </summary>
    partial class TranslationResultWpfDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {
        
        internal ElbeLia.Localization.TranslationResultWpfDialog TranslationResultDialog;
        
        internal System.Windows.Controls.Border UseAGlossaryTip;
        
        internal Zaldaren.Wpf.Controls.ActionLabel UploadGlossaryLabel;
        
        internal System.Windows.Controls.Label SummaryLabel;
        
        internal System.Windows.Controls.TextBlock DetailLabel;
        
        internal Zaldaren.Wpf.Controls.StyledTextBlock GlossaryDetails;
        
        internal Zaldaren.Wpf.Controls.ActionLabel IssuesLabel;
        
        internal System.Windows.Controls.TextBlock MediaTranslatingLabel;
        
        internal System.Windows.Controls.StackPanel OneButtonPanel;
        
        internal System.Windows.Controls.Button ViewLanguagesBtn;
        
        internal System.Windows.Controls.Button RetryButton;
        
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
            System.Uri resourceLocater = new System.Uri("/ElbeLia;component/localization/translationresultwpfdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.TranslationResultDialog = ((ElbeLia.Localization.TranslationResultWpfDialog)(target));
            return;
            case 2:
            this.UseAGlossaryTip = ((System.Windows.Controls.Border)(target));
            return;
            case 3:
            this.UploadGlossaryLabel = ((Zaldaren.Wpf.Controls.ActionLabel)(target));
            ((Zaldaren.Wpf.Controls.ActionLabel)(target)).OnAction += this.UploadGlossaryLabel_OnAction;
            return;
            case 4:
            this.SummaryLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 5:
            this.DetailLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.GlossaryDetails = ((Zaldaren.Wpf.Controls.StyledTextBlock)(target));
            return;
            case 7:
            this.IssuesLabel = ((Zaldaren.Wpf.Controls.ActionLabel)(target));
            ((Zaldaren.Wpf.Controls.ActionLabel)(target)).OnAction += this.IssuesLabel_OnAction;
            return;
            case 8:
            this.MediaTranslatingLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 10:
            this.ViewLanguagesBtn = ((System.Windows.Controls.Button)(target));
            ((System.Windows.Controls.Button)(target)).Click += this.ViewLanguagesBtn_OnClick;
            return;
            case 11:
            this.RetryButton = ((System.Windows.Controls.Button)(target));
            ((System.Windows.Controls.Button)(target)).Click += this.RetryButton_OnClick;
            return;
            case 12:
            ((System.Windows.Controls.Button)(target)).Click += this.CloseButton_OnClick;
            return;
            }
            this._contentLoaded = true;
        }
    }
}
